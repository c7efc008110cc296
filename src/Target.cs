/*
 * Goal the character must reach. Awake registers two event handlers and picks a style from the
 * daily-challenge skin or from the level name's numeric prefix. Start moves every sprite and
 * particle renderer to the OperationalObject layer, 99 orders lower, then activates the child that
 * matches the style and caches its Animator. A Character entering the trigger raises
 * "character_meet_targer"; the handler plays the Win animation and the style's sounds once. show()
 * plays two effect prefabs for 1.5 seconds while the target's own sprite is hidden.
 */
using UnityEngine;

public class Target : MonoBehaviour {

    public GameObject effectTargetShow;
    public GameObject effectTargetShow2;
    public GameObject effectTargetHide;
    public GameObject effectTargetBomb;
    public GameObject effectTargetBomb2;
    public GameObject effectTargetBombBamboo;

    public Sprite basketballTryRes;
    public Sprite bananeRes;
    public Sprite bambooRes;

    /// <summary>
    /// Tag compared against the other collider's object in OnTriggerEnter2D.
    /// </summary>
    public const string targetTagName = "Character";

    CharacterStyle style;
    SpriteRenderer spriteRenderer;

    Animator targetAnimator;

    /// <summary>
    /// Looked up on first use; a child named "Sprite" must exist, or GetComponent is called on
    /// null.
    /// </summary>
    SpriteRenderer spriteRendererProperty {
        get {
            if (spriteRenderer == null)
            {
                spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
        set {
            spriteRenderer = value;
        }
    }

    void Awake() {

        // The event name must match the notify calls here and in TargetCollider character for
        // character.
        EasyMessageSystem.EventManager.instance.register("gamecontroller_init_game", onInitGame);
        EasyMessageSystem.EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);

        // Runs in Awake so style is set before Start picks the child to activate.
        initStyle();
    }

    void onInitGame(EasyMessageSystem.EventMessage msg) {
    }

	// Use this for initialization
	void Start () {
        initSortingLayers();

        string temp = string.Empty;

        // If style matched none of these cases, temp stays empty and no style child is picked.
        switch (style) {
            case CharacterStyle.Face:
                temp = "Dog";
                break;
            case CharacterStyle.Monkey:
                temp = "Polarbear";
                break;
            case CharacterStyle.BasketBall:
                temp = "Newton";
                break;
            case CharacterStyle.Panda:
                temp = "Fatsister";
                break;
        }

        Transform t = transform.Find(temp);
        t.gameObject.SetActive(true);
        // Cached for onCharacterMeetTarget, which plays "Win" on this animator.
        targetAnimator = t.GetComponent<Animator>();
    }

    void initSortingLayers() {
        int layer = SortingLayer.NameToID("OperationalObject");
        int order = -99;

        
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingLayerID = layer;
            // Shifts rather than overwrites: a renderer at order 5 ends at -94, so the target's
            // parts keep their stacking.
            sr.sortingOrder += order;
        }
        // The true argument includes inactive children; the root renderer also appears here, so it
        // is skipped to avoid a second shift.
        SpriteRenderer[] allSprite = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer s in allSprite)
        {
            if (s == sr) continue;
            s.sortingLayerID = layer;
            s.sortingOrder += order;
        }


        ParticleSystem ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            // A ParticleSystem's renderer is a ParticleSystemRenderer, so the cast gives access to
            // its sorting fields.
            ParticleSystemRenderer pr = (ParticleSystemRenderer)ps.GetComponent<Renderer>();
            pr.sortingLayerID = layer;
            pr.sortingOrder += order;
        }
        ParticleSystem[] allPs = GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem s in allPs)
        {
            if (s == ps) continue;
            ParticleSystemRenderer pr = (ParticleSystemRenderer)s.GetComponent<Renderer>();
            pr.sortingLayerID = layer;
            pr.sortingOrder += order;
        }
    }

    /// <summary>
    /// Same layer and shift as initSortingLayers, applied to a freshly spawned effect so it draws
    /// with the target.
    /// </summary>
    void initSortingLayersForEffect(GameObject obj) {
        int layer = SortingLayer.NameToID("OperationalObject");
        int order = -99;

        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingLayerID = layer;
            sr.sortingOrder += order;
        }
        SpriteRenderer[] allSprite = obj.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer s in allSprite)
        {
            if (s == sr) continue;
            s.sortingLayerID = layer;
            s.sortingOrder += order;
        }


        ParticleSystem ps = obj.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ParticleSystemRenderer pr = (ParticleSystemRenderer)ps.GetComponent<Renderer>();
            pr.sortingLayerID = layer;
            pr.sortingOrder += order;
        }
        ParticleSystem[] allPs = obj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem s in allPs)
        {
            if (s == ps) continue;
            ParticleSystemRenderer pr = (ParticleSystemRenderer)s.GetComponent<Renderer>();
            pr.sortingLayerID = layer;
            pr.sortingOrder += order;
        }
    }
    void initStyle() {
        int index = -1;
        if (GameDataManager.instance.getLevelType() == GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE)
        {
            // Daily challenges take the skin from today's group instead of from the level name.
            index = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
        }
        else
        {
            string levelName = GameDataManager.instance.getLevelForGameScene();
            string[] strArr = levelName.Split('_');
            // Example: level name "3_12" splits to "3", giving index 3 and style BasketBall. A
            // prefix that is not a number makes int.Parse throw.
            index = int.Parse(strArr[0]);
        }

        // For an index outside 1 to 4 no case matches and style keeps its current value.
        switch (index) {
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

    void initBanana() {
        spriteRendererProperty.sprite = bananeRes;
    }
    void initPanda() {
        spriteRendererProperty.sprite = bambooRes;
    }
    void initBasketballTry() {
        spriteRendererProperty.sprite = basketballTryRes;
    }

    /// <summary>
    /// Face has no case, so its sprite is left as it is.
    /// </summary>
    public void correctStyle(SpriteRenderer sr) {
        switch (style)
        {
            case CharacterStyle.Monkey:
                sr.sprite = bananeRes;
                break;
            case CharacterStyle.BasketBall:
                sr.sprite =  basketballTryRes;
                break;
            case CharacterStyle.Panda:
                sr.sprite = bambooRes;
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {

        if (targetTagName.Equals(other.gameObject.tag))
        {
            // The payload is null; this Target's own registered handler also receives the event.
            EasyMessageSystem.EventManager.instance.notify("character_meet_targer", null);
            
        }
    }

    public void show() {
        // Hidden while the effects play and shown again when the delayed callback runs.
        spriteRendererProperty.enabled = false;

        GameObject effectForTarget = GameObject.Instantiate(effectTargetShow);
        // Each new instance is shifted once, so the prefab's own orders stay as they were.
        initSortingLayersForEffect(effectForTarget);
        effectForTarget.transform.position = transform.position;

        GameObject effectForTarget2 = GameObject.Instantiate(effectTargetShow2);
        initSortingLayersForEffect(effectForTarget2);
        Vector3 pos = transform.position;
        // The second effect's "img" child takes the style's sprite before it is shown.
        correctStyle(effectForTarget2.transform.Find("img").GetComponent<SpriteRenderer>());
        pos.y -= 0.044089f;
        // This effect sits 0.044089 units below the target.
        effectForTarget2.transform.position = pos;


        // After 1.5 seconds both instances are destroyed and the target sprite returns.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.50f, () => {
            Destroy(effectForTarget);
            Destroy(effectForTarget2);
            spriteRendererProperty.enabled = true;
        }));
    }

    /// <summary>
    /// Set to false on the first meeting and never set back in this class, so later events do
    /// nothing. Both this class and TargetCollider can raise the event for one contact.
    /// </summary>
    bool needPlayTargetAniOnCharacterMeetTarget = true;
    void onCharacterMeetTarget(EasyMessageSystem.EventMessage msg)
    {
        if (needPlayTargetAniOnCharacterMeetTarget == false)
        {
            return;
        }
        needPlayTargetAniOnCharacterMeetTarget = false;


        targetAnimator.Play("Win");
        // Each style plays a hit sound at once and a voice 0.25 seconds later, or 0.5 seconds for
        // BasketBall.
        switch (style) {
            case CharacterStyle.Face:               
                AudioManager.Instance.PlayAudioEffect("ball_hit", 1.0f);
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.25f, () => {
                    AudioManager.Instance.PlayAudioEffect("dog_sound", 1.0f);
                }));
                break;
            case CharacterStyle.Monkey:                
                AudioManager.Instance.PlayAudioEffect("snowball_hit", 1.0f);
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.25f, () => {
                    AudioManager.Instance.PlayAudioEffect("bear_wake", 1.0f);
                }));
                break;
            case CharacterStyle.BasketBall: 
                AudioManager.Instance.PlayAudioEffect("apple_hit", 1.0f);
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.5f, () => {
                    AudioManager.Instance.PlayAudioEffect("male_laugh", 1.0f);
                }));
                break;
            case CharacterStyle.Panda:
                AudioManager.Instance.PlayAudioEffect("bread_hit", 1.0f);
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.25f, () => {
                    AudioManager.Instance.PlayAudioEffect("girl_sound", 1.0f);
                }));
                break;
        }
    }

    /// <summary>
    /// Removes the same two event and handler pairs registered in Awake.
    /// </summary>
    void OnDestroy()
    {
        EasyMessageSystem.EventManager.instance.unregister("gamecontroller_init_game", onInitGame);
        EasyMessageSystem.EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
    }

}
