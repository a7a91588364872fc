/*
 * Declares a dialog type that adds nothing beyond the base Dialog behaviour.
 */
using Hive;

public class BundleDialog : Dialog {
	
}
