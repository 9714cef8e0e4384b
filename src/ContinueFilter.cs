/*
 * Two toggles over one set of objects: OnClick shows the window, timer and full-opacity panel and
 * hides the check label, and Hidden reverses each of those.
 */
using UnityEngine;

public class ContinueFilter : MonoBehaviour {
    public GameObject window;
    public UIPanel panel;
    public GameObject timer;
    public GameObject checkLabel;


    void OnClick() {
        checkLabel.SetActive(false);
        timer.SetActive(true);
        window.SetActive(true);
        panel.alpha = 1.0f;
    }

    void Hidden() {
        checkLabel.SetActive(true);
        timer.SetActive(false);
        window.SetActive(false);
        panel.alpha = 0.0f;
    }
}
