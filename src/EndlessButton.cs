/*
 * When the settings turn on endless mode, deactivates every transform listed in destroy. The check
 * runs at Start and whenever UpdateButton is called, and nothing here reactivates the objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessButton : MonoBehaviour
{
    public List<Transform> destroy;

	void Start ()
    {
        UpdateButton();
	}

    public void UpdateButton()
    {
        if (GameSettings.settings.endlessmode)
            EnableEndless();
    }

    void EnableEndless()
    {
        destroy.ForEach(i => i.gameObject.SetActive(false));
    }
}
