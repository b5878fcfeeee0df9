/*
 * Moves a pooled treasure chest along with the scrolling ground and lets the player open it with a
 * key. While GameManager reports scrolling, Update moves the chest at the speed read from
 * LandManager, returns it to GameManager's treasure pool once it passes far enough left, and may
 * show the chest tip. Touch and press input reach OpenChest, which spends a key, swaps the texture
 * and asks GameManager to drop treasure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureManager : MonoBehaviour
{
    public enum TreasureState
    {
        READY,
        MOVE
    } ;

    /// <summary>
    /// Only the pool return in Update reads this: it fires from MOVE, and both that branch and
    /// PushGO set READY, so a chest is returned once per trip.
    /// </summary>
    private TreasureState treasureState;
    private float speed;

    public bool bOpened = false;

    private Transform myTransform;
    private void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        UpdateSpeed();
    }

    void Update()
    {
        if (GameManager.Instance.IsScroll())
        {
            // 움직이게 만들기
            myTransform.Translate( Vector3.right * speed * Time.deltaTime);

            if (myTransform.localPosition.x < -700.0f && GetState() == TreasureState.MOVE)
            {
                // 풀로 밀어 넣음
                SetState(TreasureState.READY);
                if (GameManager.Instance.IsGoldStone())
                {
                    AchievementsManager.Instance.AddPassTreasure();
                }
                StartCoroutine(PushGO(GameManager.Instance.treasurePool, gameObject, 0.0f));
            }

            // The tip shows only while its flag is 0, the player holds a key and the chest is left
            // of local x 500.
            if( GameManager.Instance.tutorialTipChest == 0 && CharacterManager.Instance.GetKey() > 0 )
            {
                // 보물상자 툴팁 띄우기
                if( myTransform.localPosition.x < 500.0f )
                {
                    GameManager.Instance.ActiveTutorialTipChest(); 
                }
            }
        }
    }

    public void SetState(TreasureState temp)
    {
        treasureState = temp;
    }

    private TreasureState GetState()
    {
        return treasureState;
    }

    /// <summary>
    /// The chest is reset to READY and deactivated before it is pushed back for reuse.
    /// </summary>
    public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
    {
        yield return new WaitForSeconds(waitSecond);
        SetState(TreasureState.READY);
        obj.SetActive(false);
        pool.push(obj);
    }

    public void DeactiveTreasure()
    {
        StartCoroutine(PushGO(GameManager.Instance.treasurePool, gameObject, 0.0f));
    }	
    
	public void UpdateSpeed(){
    	// Speed is read at Start and otherwise only when this is called, so later land speed
    	// changes need this call.
    	speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed(); // 스피드 구하기
    }
    
    public bool IsOpend()
    {
        return bOpened;
    }
    
    public void SetIsOpend(bool t)
    {
        bOpened = t;
    }

	/// <summary>
	/// TouchListener sends this when a moving finger comes over the chest; shop and pause states
	/// block opening.
	/// </summary>
	void OnTouchEnter( Touch touch ) 
	{
		if( GameManager.Instance.GetState() == GameManager.GameState.SHOP )
		{
			return;
		}

        if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
        {
            return;
        }

        OpenChest();
    }
	
	void OnPress(bool isDown)
	{
		if( GameManager.Instance.GetState() == GameManager.GameState.SHOP )
		{
			return;
		}

        if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
        {
            return;
        }

        if ( isDown )
		{
            OpenChest();
        }
    }

    public void OpenChest()
    {
        // A dead character, an already opened chest or no key stops opening; only the no-key case
        // shows a message, placed at the local origin because temp is zeroed.
        if (CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD)
        {
            return;
        }

        // 이미 열었다면 열 수 없다.
        if ( IsOpend() == true )
        {
            return;
        }
        
        // 열쇠가 있을경우에만 상자를 열 수 있다.
        if (CharacterManager.Instance.GetKey() > 0)
        {
            SoundManager.Instance.Play_Effect_Sound("sfx_se_treasure_chest_01");
            //데이터 수정
            SetIsOpend(true);

            // 보물상자 이미지 변경
            GetComponent<Renderer>().material.mainTexture = GameManager.Instance.GetTreasureTexure(1);
            CharacterManager.Instance.AddKey(-1);

            GameManager.Instance.DropTreasure(transform.localPosition);

            if( !GameManager.Instance.HaveChestArtifact() )
            {
                GameManager.Instance.CheckChestArtifact();
            }

            //첫 보물상자 열었음
            GameManager.Instance.DisableFirstOpenChest();
        }
        // 열쇠가 없으면 상자를 열 수 없다.
        else
        {
            Vector3 temp = transform.localPosition;
            temp.Set(0, 0, 0);
            GameManager.Instance.PickupMessage(temp, Localization.Get("NoKey"), 0, 1f);
        }
    }

    private void OnTriggerEnter (Collider collider)
    {
    }
}
