/*
 * Handles a monster card's up button. It reads the id from the clone's name and asks GameManager
 * to level that monster only when id minus 1000 equals the current monster level. Otherwise it
 * shows a localized "Locked" error.
 */
using UnityEngine;

public class ShopMonsterManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickUp()
    {
        int id = int.Parse(this.gameObject.name.Replace("(Clone)", string.Empty));

        if (id - 1000 != GameManager.Instance.GetMonsterLevel())
        {
            GameManager.Instance.DisplayError(Localization.Get("Locked"), 1.0f);
            return;
        }

        GameManager.Instance.UpMonster(id);
    }


}
