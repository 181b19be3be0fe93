/*
 * Handles three tutorial jobs. It shows the initial board after a one-second delay. It offers a
 * skip-tutorial confirmation board. It shows queued linear tutorials one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

    public delegate void SkipHandler(bool skipped);

    private bool skipped = false;

    public event SkipHandler SkippedChanged;

    public GameObject skipTutorialBoard;

    private GameObject skipBoard;

    public InfoTutorial initialBoard;

    /// <summary>
    /// Keeps a second skip board from appearing. Either button clears it again.
    /// </summary>
    private bool skipShown = false;

    private Queue<LinearTutorial> queue = new Queue<LinearTutorial>();
    private bool showingTutorial = false;

    private static TutorialManager instance = null;

    public static TutorialManager GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;

            if (instance == null) {
                Debug.LogError("No TutorialManager found!");
            }
        }

        return instance;
    }
    
    public bool Skipped {
        get { return skipped; }
        // SkippedChanged is raised only when the value actually changes, so setting true twice
        // notifies once.
        set {
            if(skipped != value) {
                skipped = value;
                
                if(SkippedChanged != null) {
                    SkippedChanged(skipped);
                }
            }
        }
    }

    public void StartTutorial() {
        StartCoroutine(StartTutorialCoroutine());
    }

    private IEnumerator StartTutorialCoroutine() {
        yield return new WaitForSeconds(1f);

        initialBoard.Show();
    }

    public void ShowSkipTutorial() {
        if(!skipShown) {
            Managers.Audio.ShowBoard.Play();

            skipBoard = (GameObject) Instantiate(skipTutorialBoard);
            skipBoard.transform.parent = transform;
            // The board sits under this object, offset -3 on local z.
            skipBoard.transform.localPosition = new Vector3(0, 0, -3);

            // The board needs the child path "SkipTutorialBoard", with "OKButton" and
            // "CancelButton" under it.
            Transform skipTutorial = skipBoard.transform.FindChild("SkipTutorialBoard");

            GameObject okButton = skipTutorial.FindChild("OKButton").gameObject;
            GameObject cancelButton = skipTutorial.FindChild("CancelButton").gameObject;

            okButton.GetComponent<ObjectClickedScript>().ObjectClicked += OKClicked;
            cancelButton.GetComponent<ObjectClickedScript>().ObjectClicked += CancelClicked;

            okButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
            okButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
            cancelButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
            cancelButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
        }

        skipShown = true;
    }

    private void OKClicked() {
        Destroy(skipBoard);
        Skipped = true;
        skipShown = false;
    }

    private void CancelClicked() {
        Destroy(skipBoard); 
        skipShown = false;
    }

    public void Enqueue(LinearTutorial tutorial) {
        // The first tutorial enqueued while idle shows at once. Later ones wait for the next
        // StartNextQueuedTutorial call.
        queue.Enqueue(tutorial);

        if(!showingTutorial) {
            StartNextQueuedTutorial();
        }
    }

    public void StartNextQueuedTutorial() {
        if(queue.Count > 0) {
            showingTutorial = true;

            LinearTutorial tutorial = queue.Dequeue();

            tutorial.ShowQueued();
        } else {
            // An empty queue clears showingTutorial, so the next Enqueue starts its tutorial
            // immediately.
            showingTutorial = false;
        }
    }
}
