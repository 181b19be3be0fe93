/*
 * Holds inspector-assigned reminders, including dedicated quest-done and cast-spell ones, and
 * finds its scene instance lazily on the first GetInstance call.
 */
using UnityEngine;

public class ReminderManager : MonoBehaviour {

    public AbstractReminder[] reminders;

    public QuestDoneReminder questDoneReminder;
    public CastSpellReminder castSpellReminder;

    private static ReminderManager instance = null;

    public static ReminderManager GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType(typeof(ReminderManager)) as ReminderManager;

            if (instance == null) {
                Debug.LogError("No ReminderManager found!");
            }
        }

        return instance;
    }
}
