/*
 * On click, it notifies the cockpit, fills message variables into the invite text and opens the
 * invite view.
 */
using UnityEngine;

public class InviteButtonScript : BaseInternetButtonScript
{
    public string InviteText = "#[Game Name] by Northwind Games";

    protected override void ButtonClickAction()
    {
        QUADETRA.QUADETRACockpit.Cockpit.WillLeaveForActions();
        // The substituted text is stored back into the field, so later clicks start from it.
        InviteText = QUADETRA.QUADETRACockpit.CockpitPrefs.ReplaceMessageVars(InviteText);
        FrenzyProductUtils.ShowInviteView(InviteText);
    }
}
