/*
 * Declares a dialog type with no behaviour beyond the base Dialog.
 */
using Hive;
using Hive.NativeDialogs;
using UnityEngine;

public class RemoveAdsDialog : Dialog
{
}
