/*
 * Forwards two skill-button clicks to CharacterManager: SkillAttack(0) and SkillAttack2.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {
	void Start () {
	    
	}
	
	void Update () {
	
	}

    public void ClickSkill()
    {
        CharacterManager.Instance.SkillAttack(0);
    }

    public void ClickWSkill()
    {
        CharacterManager.Instance.SkillAttack2();
    }
}
