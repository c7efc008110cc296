/*
 * Runs the player's character in a level. Awake picks a style from the daily-challenge group or
 * the chapter number, and Start sets the matching sprite. The body stays static until the first
 * drawn line is finished, then becomes dynamic with drag from Adjustment. Touching a slider
 * obstacle damps its motion each physics step, and meeting the edges before a win replaces it with
 * a style-specific explosion. Expression and sound helpers play animator states per style, and the
 * idle loop stops once the target is met.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StartScene;
using EasyMessageSystem;
using UnityEngine.SceneManagement;

public enum CharacterStyle
{
	Face, Monkey, BasketBall, Panda
}

public class Character : MonoBehaviour {
	public GameObject effectCharacterBomb;
	public GameObject effectCharacterBomb2;
	public GameObject effectCharacterBomb3;
	public GameObject effectCharacterBomb4;

	public Sprite basketballRes;

	[HideInInspector]
	public Rigidbody2D rigidbody2D;
	public CharacterStyle style;

	public const float scareySoundVelocity = 5;
	public const float scareyExpVelocity = 3;
	private bool canPlayScarey = false;

	/// <summary>
	/// Minimum gap in seconds between shouts; a lastShoutTime of -1 means no shout yet.
	/// </summary>
	const long shoutTimeSpan = 3;
	long lastShoutTime = -1;

	public SpriteRenderer faceDress;

	public SpriteRenderer monkeyDress;

	public SpriteRenderer pandaDress;
    
    
    private Animator faceAnimator;
    
    
    private GameObject faceObj;
    
    
    
    
    private Animator monkeyAnimator;
    
    
    private GameObject monkeyObj;
	
	
	private Animator pandaAnimator;
    
    
    private GameObject pandaObj;
    
    private bool isMoving = false;
    private bool isScareying = false;
    
    private bool isStandByChecker = false;
    
    private bool isWin = false;
	
	
	private string[] faceStandbyExpNames = new string[]
	{
		"Ai_Body_Standby"
	};
	
	
	private string[] pandaStandbyExpNames = new string[]
	{
		"Ai_Panda_1",
		"Ai_Panda_2"
	};
    
    /// <summary>
    /// Keeps the idle loop in standByChecker running; cleared when the target is met or the
    /// character freezes.
    /// </summary>
    private bool isCommonExp = true;
	
	void Awake () {
		rigidbody2D = GetComponent<Rigidbody2D>();
		initStyle();
		
		
		EventManager.instance.register("gamecontroller_init_game", onInitGame);
		EventManager.instance.register("gamecontroller_win", onWin);
        EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
		EventManager.instance.register("character_meet_edges", onMeetEdges);
		EventManager.instance.register("gamecontroller_player_first_line_finish", onFirstLineFinish);
	}
	
	
	
	private void onInitGame(EventMessage msg)
	{
		rigidbody2D.bodyType = RigidbodyType2D.Static;
	}
	
	private void onFirstLineFinish(EventMessage msg) {
		// Once the first line is done, the collider stops being a trigger so it collides, and the
		// body becomes dynamic with the configured drag.
		GetComponent<CircleCollider2D>().isTrigger = false;
		rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		setRigidbody();
	}
    
    
	// Use this for initialization
	void Start ()
	{
		initSortingLayers();
		Transform spriteTrans = transform.Find("Sprite");
		SpriteRenderer spriteRenderer = spriteTrans.GetComponent<SpriteRenderer>();
		spriteTrans.localScale = Vector3.one * 0.38f;
		// characterNewSkins is indexed in enum order: Face 0, Monkey 1, BasketBall 2, Panda 3.
		switch(style) {
			case CharacterStyle.Face:
			spriteRenderer.sprite = FixSprite.instance.characterNewSkins[0];
			break;
			case CharacterStyle.Monkey:
			spriteRenderer.sprite = FixSprite.instance.characterNewSkins[1];
			break;
			case CharacterStyle.BasketBall:
			spriteRenderer.sprite = FixSprite.instance.characterNewSkins[2];
			break;
			case CharacterStyle.Panda:
			spriteRenderer.sprite = FixSprite.instance.characterNewSkins[3];
			break;
		}
	}

	/// <summary>
	/// Moves this renderer and every child renderer, inactive ones included, onto the
	/// OperationalObject sorting layer; with offsetOrder 0 their orders are kept.
	/// </summary>
	private void initSortingLayers() {
		int newLayerID = SortingLayer.NameToID("OperationalObject");
		int offsetOrder = 0;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer != null) {
			spriteRenderer.sortingLayerID = newLayerID;
			spriteRenderer.sortingOrder += offsetOrder;
		}

		SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
		foreach(var item in spriteRenderers) {
			item.sortingLayerID = newLayerID;
			item.sortingOrder += offsetOrder;
		}
	}

    
    public void setRigidbody()
    {
        rigidbody2D.drag = Adjustment.instance.characterLinearDrag;
        rigidbody2D.angularDrag = Adjustment.instance.characterAngularDrag;
	}
	
	void initStyle()
	{
		int styleIndex = -1;
		if(GameDataManager.instance.getLevelType() == GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE) {
			styleIndex = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
		} else {
			string levelForGameScene = GameDataManager.instance.getLevelForGameScene();
			
			// Other levels use the number before the first underscore, e.g. "2_5" gives 2 and
			// Monkey. A non-numeric prefix makes int.Parse throw, and a value outside 1–4 leaves
			// style as set in the Inspector.
			string[] chapterLevelsArray = levelForGameScene.Split('_');
			styleIndex = int.Parse(chapterLevelsArray[0]);
		}


		switch(styleIndex) {
			case 1:
				style = CharacterStyle.Face;
				break;
			case 2:
				style = CharacterStyle.Monkey;
				break;
			case 3:
				style = CharacterStyle.BasketBall;
				break;
			case 4:
				style = CharacterStyle.Panda;
				break;
		}
	}
    
    /// <summary>
    /// Hides the plain sprite and shows the Face child with its animator; the hat is set only for a
    /// positive main level index.
    /// </summary>
    void initFace()
	{
        transform.Find("Sprite").gameObject.SetActive(false);
        
        faceObj = transform
            .Find("Face")
            .gameObject;
		faceObj.SetActive(true);
		
		
		faceAnimator = faceObj.GetComponent<Animator>();
		
		if(LevelDes.instance.mainLevelIndex > 0) {
			faceDress.sprite = getHatSprite(LevelDes.instance.mainLevelIndex);
		}
	}
	
	
	/// <summary>
	/// Same pattern as initFace, using the Monkey child.
	/// </summary>
	void initMonkey()
	{
		transform.Find("Sprite").gameObject.SetActive(false);
        
        monkeyObj = transform
            .Find("Monkey")
            .gameObject;
		monkeyObj.SetActive(true);
		monkeyAnimator = monkeyObj.GetComponent<Animator>();
		if(LevelDes.instance.mainLevelIndex > 0) {
			monkeyDress.sprite = getHatSprite(LevelDes.instance.mainLevelIndex);
		}
	}

	/// <summary>
	/// Same pattern as initFace, using the Panda child.
	/// </summary>
	void initPanda() {
		transform.Find("Sprite").gameObject.SetActive(false);
        
        pandaObj = transform
            .Find("Panda")
            .gameObject;
		pandaObj.SetActive(true);
		pandaAnimator = pandaObj.GetComponent<Animator>();
		if(LevelDes.instance.mainLevelIndex > 0) {
			pandaDress.sprite = getHatSprite(LevelDes.instance.mainLevelIndex);
		}
	}
	
	
	/// <summary>
	/// Keeps the plain sprite, using the chapter hat sprite instead when one loads.
	/// </summary>
	void initBasketBall()
	{
		Transform spriteTrans = transform.Find("Sprite");
		spriteTrans.GetComponent<SpriteRenderer>().sprite = basketballRes;
		
		Sprite faceSprite = getHatSprite(LevelDes.instance.mainLevelIndex);
		if(faceSprite != null) {
			spriteTrans.GetComponent<SpriteRenderer>().sprite = faceSprite;
		}
		
		
		
		spriteTrans.localScale = Vector3.one * 0.38f;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Waits 5 s, then plays an idle expression every 5 s while isCommonExp holds. The flag is read
	/// only between waits, so clearing it ends the loop at the next check.
	/// </summary>
	private IEnumerator standByChecker()
	{
		isStandByChecker = true;
		yield return new WaitForSeconds(5);
		while(isCommonExp)
		{
			Log.i("standByChecker isCommonExp");
			playCommonExp();
			
			yield return new WaitForSeconds(5);
		}
		
		isStandByChecker = false;
		Log.i("standByChecker Finish");
	}
    
	
	void onWin(EventMessage ms)
	{
		isWin = true;
	}

    private void onCharacterMeetTarget(EventMessage msg) {
        isCommonExp = false;
    }
    
    
	void onMeetEdges(EventMessage ms)
	{
		// Edge contact after a win is ignored.
		if(isWin) {
			return;
		}

		bombEffect();
	}

	/// <summary>
	/// Spawns the effect at the character's position and plays the fail sound. It then destroys the
	/// character, so its OnDestroy unregisters the events.
	/// </summary>
	void bombEffect() {
		GameObject bombCharacter = null;
		switch(style) {
			case CharacterStyle.Face:
				bombCharacter = Instantiate(effectCharacterBomb);
				break;
			case CharacterStyle.Monkey:
				bombCharacter = Instantiate(effectCharacterBomb2);
				break;
			case CharacterStyle.BasketBall:
				bombCharacter = Instantiate(effectCharacterBomb3);
				break;

			case CharacterStyle.Panda:
				bombCharacter = Instantiate(effectCharacterBomb4);
				break;
		}
		
		bombCharacter.transform.position = transform.position;
		AudioManager.Instance.PlayAudioEffect("fail", 1);
		
		Destroy(gameObject);
	}
    
    
	void suddenlyStillness()
	{
        Log.i("suddenlyStillness");
        playSadExp();
        isCommonExp = false;
    }
	
	
	void playCommonExp()
	{
		switch(style)
		{
			case CharacterStyle.Face:
			// Rebind resets the animator so the chosen state starts from its beginning.
			faceAnimator.Rebind();
			string faceCommonExpName = faceStandbyExpNames[UnityEngine.Random.Range(0, faceStandbyExpNames.Length)];
			faceAnimator.Play(faceCommonExpName);
			break;
			
			case CharacterStyle.Monkey:
			monkeyAnimator.Rebind();
			monkeyAnimator.Play("Ai_Monkey");
			break;

			case CharacterStyle.Panda:
			pandaAnimator.Rebind();
			// The integer Range excludes its upper bound, so this picks index 0 or 1.
			string pandaCommonExpName = pandaStandbyExpNames[UnityEngine.Random.Range(0, 2)];
			pandaAnimator.Play(pandaCommonExpName);
			break;
		}
	}
	
	void playWinExp()
	{
        switch(style)
		{
			case CharacterStyle.Face:
				faceAnimator.Play("Ai_Body_4");
			break;
			
			case CharacterStyle.Monkey:
				monkeyAnimator.Play("Ai_Monkey 3");
			break;

			case CharacterStyle.Panda:
				pandaAnimator.Play("Ai_Panda_4");
			break;
		}
	}
    
    
	
	/// <summary>
	/// Does nothing unless canPlayScarey is true; BasketBall has no case here.
	/// </summary>
	void playScareyExp()
	{
		if(!canPlayScarey) {
			return;
		}

		switch(style)
		{
			case CharacterStyle.Face:
				faceAnimator.Play("Ai_Body_Scarey");
				break;
				
			case CharacterStyle.Monkey:
				monkeyAnimator.Play("Ai_Monkey_Scarey");
				break;

			case CharacterStyle.Panda:
				pandaAnimator.Play("Ai_Panda_Scarey");
				break;
		}
	}

	void playScareySound() {
		if(!canPlayScarey) {
			return;
		}

		switch(style)
		{

			case CharacterStyle.Face:
			// Example: last shout at 100; at 103 the gap of 3 is not above 3, so the next shout
			// can come at 104.
			if(lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan) {
				AudioManager.Instance.PlayAudioEffect("shout1", 1);
				lastShoutTime = Timestamp.getTimestamp() / 1000;
			}
			break;
				
			case CharacterStyle.Monkey:
			if(lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan) {
				AudioManager.Instance.PlayAudioEffect("shout2", 1);
				lastShoutTime = Timestamp.getTimestamp() / 1000;
			}
			break;

			case CharacterStyle.Panda:

			if(lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan) {
				AudioManager.Instance.PlayAudioEffect("shout3", 1);
				lastShoutTime = Timestamp.getTimestamp() / 1000;
			}
			break;
		}
	}
	
	void playSadExp()
	{
		switch(style)
		{
			case CharacterStyle.Face:
				faceAnimator.Play("Ai_Body_5");
			break;
			
			case CharacterStyle.Monkey:
				monkeyAnimator.Play("Ai_Monkey 2");
			break;
		
			case CharacterStyle.Panda:
				pandaAnimator.Play("Ai_Panda_3");
			break;
		}
	}
	
	
	/// <summary>
	/// Each physics step in contact with a slider obstacle multiplies speed and spin by
	/// characterDecay; a value of 0.9 leaves about 35% after ten steps.
	/// </summary>
	void OnCollisionStay2D(Collision2D other) {
		if(other.gameObject.GetComponent<SliderObstacle>() != null || other.gameObject.GetComponent<LineSliderObstacle>() != null) {
			if(Vector2.Distance(Vector2.zero, rigidbody2D.velocity) > 0)
			{
				rigidbody2D.velocity = rigidbody2D.velocity * Adjustment.instance.characterDecay;

				rigidbody2D.angularVelocity = rigidbody2D.angularVelocity * Adjustment.instance.characterDecay;
			}
		}
	}

	/// <summary>
	/// Returns null when the chapter has no skin id, and Resources.Load gives null if the hat asset
	/// is missing.
	/// </summary>
	public Sprite getHatSprite(int mainLevelIndex) {
		string skinId = SkinShopDataManager.Instance.GetChapterSkinID(mainLevelIndex);
		if(skinId == null) {
			return null;
		}
		return Resources.Load<Sprite>("line_physics/hats/" + skinId);
	}

    private void OnDestroy() {
        EventManager.instance.unregister("gamecontroller_init_game", onInitGame);
		EventManager.instance.unregister("gamecontroller_win", onWin);
		EventManager.instance.unregister("character_meet_edges", onMeetEdges);
		EventManager.instance.unregister("gamecontroller_player_first_line_finish", onFirstLineFinish);
        EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
    }
}
