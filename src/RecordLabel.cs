/*
 * On Start, shows the player's record for the played location and moves the label up to that
 * height; a record of zero hides it.
 */
using UnityEngine;

public class RecordLabel : MonoBehaviour
{
    public TextLabel Label;

    private void Start()
    {
        Player plr = Player.Instance;
        int record = plr.Records[plr.PlayedLocation];

        Label.Text = Player.RecordList.ToTextMeters(record);

        transform.localPosition = new Vector3(0, record, transform.localPosition.z);
        if (record == 0)
            gameObject.SetActive(false);
    }
}
