/*
 * Schedules local notifications from rows of a LocalPush database table, rotating a per-row
 * priority according to how long the player was away. Instances come from a lazily created
 * singleton. Schedule saves the current time as the last-played time and measures elapsed minutes
 * from the previous value. It then advances priorities for every row whose Minutes is within that
 * span and schedules each row at priority 1, replacing [X] with the saved high score.
 */
using System;
using UnityEngine;

public class UnityLocalNotifications
{
    static UnityLocalNotifications instance;
        

    private UnityLocalNotifications() {}

    static object olock = new object();
    /// <summary>
    /// Double-checked locking: the unlocked null test skips the lock once the instance exists, and
    /// the second test inside the lock stops two threads from both creating one.
    /// </summary>
    public static UnityLocalNotifications GetInstance ()
    {
        if (instance==null)
        {
            lock (olock) {
                if (instance == null)
                {
                    instance = new UnityLocalNotifications();
                }
            }
        }

        return instance;
    }

    public void UnSchedule ()
    {
        // Cancels every scheduled notification, not just the ones Schedule created.
        NotificationManager.Instance.UnscheduleAll();
        Debug.LogError("Local push canceled.");
    }

    public void Schedule (string strPathOfIcon = "", string strSound = "", string strTitle = "")
    {
        var strLastTimePlayed = Prefs.getTimeSincePlayed();
        Prefs.setTimeSincePlayed(DateTime.Now.ToString());
        DateTime dtLastTimePlayed;
        // A missing or unparseable stored time falls back to now, giving a zero span, so only rows
        // with Minutes at or below 0 rotate.
        if (!DateTime.TryParse(strLastTimePlayed, out dtLastTimePlayed))
        {
        	dtLastTimePlayed = DateTime.Now;
        }

        TimeSpan span = DateTime.Now - dtLastTimePlayed;


        SQLFormater f = new SQLFormater("LocalPush");
        if (DAL.IsTableExist(f))
        {
            Debug.LogError("Local push step 1.");
            // Each eligible row's priority drops by one, and priority 1 wraps to the count of rows
            // sharing its Minutes value; e.g. three 60-minute rows at 1, 2, 3 after 90 minutes
            // away become 3, 1, 2.
            var strSQL = "UPDATE LocalPush SET Priority = CASE WHEN (CAST(LocalPush.Priority as integer) = 1) THEN (select count(*) from LocalPush b where b.Minutes = LocalPush.Minutes) ELSE (LocalPush.Priority - 1) END WHERE (CAST(Minutes as integer) <= " + Math.Floor(span.TotalMinutes) + ")";
            DAL.FreeSQLNonQuery(strSQL);
            
            // All priority-1 rows are picked up, including rows whose Minutes exceeded the span
            // and did not rotate.
            DataTable rows = DAL.FreeSQLQuery(" SELECT Minutes, String  FROM LocalPush  WHERE CAST(Priority as integer) = 1 ");
            string strNotificationText = String.Empty;
            int minutes = 0;
            int seconds;
            object itemValue;
            object itemValueString;
            string strTemp = string.Empty;

            Debug.LogError("Local push step 2.");
            foreach (DataRow row in rows.Rows)
            {
                if (row.TryGetValue("String", out itemValueString))
                {
                    Debug.LogError("Local push step 3.");
	                strNotificationText = Convert.ToString(itemValueString);
                    strNotificationText = strNotificationText.Replace("[X]", SavedParameters.GetInt("Highscore").ToString());
      
                    Debug.LogError("Local push step 4.");
                    if (row.TryGetValue("Minutes", out itemValue))
                    {
                        strTemp = itemValue.ToString();

                        Debug.LogError("Local push step 5.");

                        // Rows whose Minutes is not an integer are skipped; otherwise Minutes
                        // becomes the delay in seconds, e.g. 60 gives 3600.
                        if (int.TryParse(strTemp, out minutes))
                        {
                            Debug.LogError("Local push step 6.");
                            seconds = 60 * minutes;
    
                            NotificationManager.Instance.ScheduleNotification("Frenzy Ball", strNotificationText, seconds);
    
                            Debug.LogError("Local push scheduled.");
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("LocalPush table does not exist");
        }
    }
}
