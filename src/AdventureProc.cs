/*
 * Runs one adventure run as a chain of stages: the party sprite walks to the next waypoint, a
 * 12-card board is dealt from counts adjusted by the party's modifiers, and the picked card
 * decides whether the stage becomes an enemy fight, a boss fight, a treasure chest or an empty
 * scene. Control passes between coroutines started by name, an iTween completion callback and
 * SendMessage calls. These share stage, step, proc_status, the cards list and actionObject as
 * state. The four closing coroutines each end with ResetActionSet followed by NextStep, which
 * increments stage; once stage passes STAGE_COUNT the result window is shown instead of a new
 * board.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Awake dereferences the objects tagged UI and GameData, the window named by
/// GO_MAIN_ADVENTURE_WINDOW, ui_front_place and an AdventureResultData on this same GameObject, so
/// each of these must exist when the prefab is instantiated.
/// </summary>
public class AdventureProc  : MonoBehaviour {

    private Vector2 msgPosition = new Vector2( 0f, 85f);
    /// <summary>
    /// Collects battle and treasure outcomes over all stages; the closing coroutines write to it
    /// and GetAdventureResult hands it out.
    /// </summary>
    private AdventureResultData resultData;
    private GameData gameData;
	/// <summary>
	/// Taken from the adventure window in Awake; its partyDetail modifiers shift the card counts of
	/// every board dealt here.
	/// </summary>
	public SaveAdvPartyData.PartyData party;

    public enum ADV_PROC_STATUS {
		PREPARATION,
		SELECT,
        SELECTED,
        ANIMATION,
        BATTLE,
        TRESURE,
    }
    /// <summary>
    /// Set to PREPARATION by NextStep, to SELECT once a board has faded in, and to SELECTED when
    /// SelectedCard is called.
    /// </summary>
    public ADV_PROC_STATUS proc_status;

    // Step now
    public int stage;
    /// <summary>
    /// stage above counts walks: 0 after Awake, then 1 to 4 after each MoveCharactor. step picks
    /// the branch in ActionStepStart: FIRST for the opening board, SECOND_BATTLE, SECOND_BOSS or
    /// SECOND_TREASURE after a first card is revealed; ResetActionSet puts it back to FIRST.
    /// </summary>
    public Constant.ADV_STEP step;

    // Prefabs
    public GameObject msgPlzSelectCardPref;
    public GameObject advStageChara;
    public GameObject advStartEffect;
    public GameObject resultWindow;

    // Set Card and back cover
    public GameObject cardPref;
	public GameObject cardSet;
    /// <summary>
    /// Holds the current board's card objects in deal order. FadeInCard and ResetCardSet walk it,
    /// and ResetCardSet empties it so the next deal starts from an empty list.
    /// </summary>
    public ArrayList  cards;
    public GameObject selectedCard;
    /// <summary>
    /// Types of the picked card for each kind of board; ActionStep branches on the first,
    /// ActionStepStart and ActionSecondBoss on the second, ActionSecondTreasure on the third. None
    /// of them is assigned in this class.
    /// </summary>
    public Constant.ADV_CARDSET_1_TYPE activeType_First;
	public Constant.ADV_CARDSET_2_1_TYPE activeType_Second_1;
	public Constant.ADV_CARDSET_2_2_TYPE activeType_Sedond_2;
    /// <summary>
    /// Set by BattleEnemy or BattleStrong before the fight and read in ActionSecondBattle to record
    /// a boss win instead of a normal one.
    /// </summary>
    private bool bossFlg;


    // Second step
    public GameObject actionSet;
    public GameObject actionChara;
    public Sprite[]   actionEnemySprite;
    public Sprite     actionBossSprite;
    /// <summary>
    /// The monster or chest spawned for the current scene; ActionSecondBattle, ActionSecondBoss and
    /// ActionSecondTreasure send messages to it, and ResetActionSet destroys it.
    /// </summary>
    public GameObject actionObject;
    public GameObject monster;
    public GameObject chest;

    // Message Effect
    public GameObject msgWinEffect;
    public GameObject msgLoseEffect;
    public GameObject msgItemEffect;
    public GameObject msgMoneyEffect;
    public GameObject msgTrapEffect;
    public GameObject goldSplashEffect;
    public GameObject itemSplashEffect;
    public GameObject chest_ItemPref;
    public GameObject chest_trapEffect;

    /// <summary>
    /// ActionStage shows the result once stage exceeds 3, so stages 1, 2 and 3 each deal a board
    /// and the fourth walk ends the run.
    /// </summary>
    private static int STAGE_COUNT = 3;     // Max 4 stageだけど、スタートで＋１するので、こうしてます

    /// <summary>
    /// Local x the action sprite walks to in ActionNone before the scene is reset.
    /// </summary>
    private float chara_walk_end_position = 235f;

    // Step position
    private Vector2[] STEP_CHARA_VECTOR = new Vector2[] {
        new Vector2( 96.2f, 56f),
        new Vector2( 85.4f, 2.5f),
        new Vector2( 45.257f, -18.7f),
        new Vector2( -45.063f, -44.1f),
        new Vector2( -253.7f, -174.4f),
    };

    // Card staff
    private Vector2 scrollBgStartPosition = new Vector2( -192.5f, -130.5f);
    /// <summary>
    /// ActionStep scrolls the background toward this x, and ResetActionSet snaps it back to the
    /// start position above, so each scene starts from the same spot.
    /// </summary>
    private Vector2 scrollBgEndPosition = new Vector2( -577.5f, -132.5f);
    /// <summary>
    /// Boards of 12 slots, rebuilt on every deal; slot i goes to card i and to cardPositions[i].
    /// </summary>
    private Constant.ADV_CARDSET_1_TYPE[] firstCardSet;
    private Constant.ADV_CARDSET_2_1_TYPE[] enemyCardSet;
	private Constant.ADV_CARDSET_2_2_TYPE[] tresureCardSet;

    /// <summary>
    /// Two rows of six slots spaced 74 units apart, top row at y -100 and bottom row at y -250;
    /// index 0 is top-left and index 11 bottom-right.
    /// </summary>
    private Vector2[] cardPositions = new Vector2[] {
        new Vector2( -185f,  -100f),
        new Vector2( -111f,  -100f),
        new Vector2( -37f ,  -100f),
        new Vector2(  37f ,  -100f),
        new Vector2(  111f,  -100f),
        new Vector2(  185f,  -100f),
        new Vector2( -185f,  -250f),
        new Vector2( -111f,  -250f),
        new Vector2( -37f ,  -250f),
        new Vector2(  37f ,  -250f),
        new Vector2(  111f,  -250f),
        new Vector2(  185f,  -250f),
    };


    /// <summary>
    /// Runs before Start. It renames and reparents this window, takes the active party and then
    /// destroys the adventure window, and sets stage 0 and step FIRST so the first NextStep walks
    /// to waypoint 1.
    /// </summary>
    void Awake() {
        UIManager uiManager = GameObject.FindGameObjectWithTag ("UI").GetComponent<UIManager> ();
        uiManager.FadeTopButton ();
        gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();

        // Make Adventure Window
        this.name = Constant.GO_ADV_PROC_WINDOW;
        // worldPositionStays false keeps the prefab's local position, rotation and scale under the
        // new parent.
        this.transform.SetParent(GameObject.Find("ui_front_place").transform, false);

		// Read before the Destroy below; the window object goes away, but the party reference
		// stays in this field for the whole run.
		party = GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW).GetComponent<AdventureManager>().activeParty;
        Destroy(GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW));
        stage = 0;
        step = Constant.ADV_STEP.FIRST;

		resultData = this.GetComponent<AdventureResultData>();
		// Seeds the result with the active girl's current stage and the party's objective and
		// recruit values.
		resultData.SetupAdvResultData( (int)gameData.activeGirl.GetStage(), party.objective , party.recruit );
    }

    /// <summary>
    /// Runs once after Awake: spawns the opening effect and asks the UI object to run CloseStatus.
    /// </summary>
    void Start() {
        Instantiate(advStartEffect);
        GameObject.FindGameObjectWithTag ("UI").SendMessage ("CloseStatus");
    }

    //-------------------------------------------
    // motion to next step
    public void NextStep() {
		// Each stage starts here; PREPARATION marks that no board is selectable while the party
		// walks.
		SoundManager.Instance.PlayBGM( SoundManager.ENUM_BGM.ADVENTURE , 0.6f, true );
		proc_status = ADV_PROC_STATUS.PREPARATION;
        MoveCharactor();
    }

    /// <summary>
    /// The move and scale tweens both last 2 s and are linear, so the sprite grows as it nears the
    /// waypoint. Only the move tween has an oncomplete, which calls ActionStage on this object when
    /// the walk ends.
    /// </summary>
    private void MoveCharactor() {
        advStageChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.WALK);
        // Incremented before indexing STEP_CHARA_VECTOR, so the first call reads index 1 and the
        // fourth reads index 4, the last entry.
        stage ++;
        // for position
        Hashtable hash = new Hashtable();
        hash.Add("x", STEP_CHARA_VECTOR[stage].x);
        hash.Add("y", STEP_CHARA_VECTOR[stage].y);
        hash.Add("time", 2f);
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "ActionStage");
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        iTween.MoveTo(advStageChara, hash);
        // for scale
        hash = new Hashtable();
        // Target scale is 0.5 on stage 1, 0.7 on stage 2 and 1 on stage 3; on stage 4 no x or y is
        // added, so ScaleTo gets only time and easetype.
        switch (stage) {
        case 1:
            hash.Add("x", 0.5f);
            hash.Add("y", 0.5f);
            break;
        case 2:
            hash.Add("x", 0.7f);
            hash.Add("y", 0.7f);
            break;
        case 3:
            hash.Add("x", 1f);
            hash.Add("y", 1f);
            break;
        default:
            break;
        }
        hash.Add("time", 2f);
        hash.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(advStageChara, hash);
    }

    /// <summary>
    /// Called by name from the iTween oncomplete, so renaming it breaks the chain. With STAGE_COUNT
    /// 3, stages 1 to 3 deal a new first board and stage 4 goes to the result.
    /// </summary>
    private void ActionStage() {
        if ( stage > STAGE_COUNT ) {
            GotoResult();
            return;
        }
        // for first step
		base.StartCoroutine( "MakeFirstCardSet" );

    }

    // Result
    private void GotoResult() {
        // The screen is logged only when a GoogleAnalytics instance exists in the scene.
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("AdventureResult");
        }

        // make result window
        Instantiate(resultWindow);

        // TutorialSet is looked up by name; when present, its tutorial is told that the result is
        // being shown.
        if( GameObject.Find("TutorialSet") ) {
            GameObject.Find("TutorialSet").GetComponent<TutorialManager>().AdvResult();
        }
    }

    //-------------------------------------------
    // First step
    IEnumerator MakeFirstCardSet() {
        // Wait
        advStageChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.STOP);
        // STOP ends the walk animation; a fresh cards list replaces the one from the previous
        // board.
        cards = new ArrayList();
        int enemyCount = Constant.ADV_CARDSET_1_ENEMY_BASE;
        int bossCount = Constant.ADV_CARDSET_1_BOSS_BASE;
        int treasureCount = Constant.ADV_CARDSET_1_TREASURE_BASE;
        int noneCount = Constant.ADV_CARDSET_1_NONE_BASE;
        // Each party modifier is added to its base count. The != 0 test only skips adding zero, so
        // negative modifiers lower the count; for example a base of 4 enemy cards with r1_enemy 2
        // gives 6.
        if( this.party.partyDetail.r1_enemy != 0 ) {
            enemyCount += this.party.partyDetail.r1_enemy;
        }
        if( this.party.partyDetail.r1_boss != 0 ) {
            bossCount += this.party.partyDetail.r1_boss;
        }
        if( this.party.partyDetail.r1_treasure != 0 ) {
            treasureCount += this.party.partyDetail.r1_treasure;
        }
        if( this.party.partyDetail.r1_none != 0 ) {
            noneCount += this.party.partyDetail.r1_none;
        }
        // カードそろえる
        int rouleNo = 0;
        // Slots fill in the order enemy, boss, treasure, none. A total above 12 throws
        // IndexOutOfRangeException at the write; a total below 12 leaves the last slots at the
        // enum's default value.
        firstCardSet = new Constant.ADV_CARDSET_1_TYPE[ 12 ];
        for( int i = 0; i < enemyCount; i++ ) {
            firstCardSet[rouleNo] = Constant.ADV_CARDSET_1_TYPE.ENEMY;
            rouleNo++;
        }
        for( int i = 0; i < bossCount; i++ ) {
            firstCardSet[rouleNo] = Constant.ADV_CARDSET_1_TYPE.BOSS;
            rouleNo++;
        }
        for( int i = 0; i < treasureCount; i++ ) {
            firstCardSet[rouleNo] = Constant.ADV_CARDSET_1_TYPE.TREASURE;
            rouleNo++;
        }
        for( int i = 0; i < noneCount; i++ ) {
            firstCardSet[rouleNo] = Constant.ADV_CARDSET_1_TYPE.NONE;
            rouleNo++;
        }
        // Thirty swaps of two slots picked with Random.Range(0, 12), which yields 0 to 11; when a
        // equals b the swap leaves that slot as it was.
        for( int i = 0; i < 30; i++ ) {
            int a = UnityEngine.Random.Range( 0, 12 );
            Constant.ADV_CARDSET_1_TYPE buff = firstCardSet[a];
            int b = UnityEngine.Random.Range( 0, 12 );
            firstCardSet[a] = firstCardSet[b];
            firstCardSet[b] = buff;
        }

        // Card i gets slot i's type and position and is named Card_00, Card_01 and so on;
        // ADV_CARDSET_COUNT above 12 would index past both arrays.
        for( int i = 0; i < Constant.ADV_CARDSET_COUNT; i++ ) {
            GameObject card = Instantiate(cardPref);
            card.name = "Card_" + i.ToString("00");
            card.transform.SetParent(cardSet.transform, false);
            card.transform.localPosition = cardPositions[i];
            cards.Add(card);
            card.SendMessage("SetCardNo", i);
            card.SendMessage("SetFirstCard", firstCardSet[i]);
        }

        // A short pause after dealing, before FadeInCard begins walking the list.
        yield return new WaitForSeconds(0.05f);

        base.StartCoroutine("FadeInCard");
    }

    /// <summary>
    /// bossFlg is set here, before the fight starts, so ActionSecondBattle later records the right
    /// kind of win; the bool sent to actionSet tells it whether the foe is the boss.
    /// </summary>
    private void BattleEnemy() {
        bossFlg = false;
        actionSet.SendMessage("ActionBattleEnemy", false );
    }
    private void BattleStrong() {
        bossFlg = true;
        actionSet.SendMessage("ActionBattleEnemy", true);
    }


    //-------------------------------------------
    // Prepared Second step (enemy)
    IEnumerator MakeSecondCardSet_Enemy() {
        // PARAMETER --
        int victoryCount = Constant.ADV_CARDSET_2_1_VICTORY_BASE;
        int loseCount    = Constant.ADV_CARDSET_2_1_LOSE_BASE;
        // calcurate
        if( this.party.partyDetail.r2_1_victory != 0 ) {
            // Same rule as the first board: modifiers are added to the base counts, victory slots
            // fill first, then lose slots, and their sum must fit in 12.
            victoryCount += this.party.partyDetail.r2_1_victory;
        }
        if( this.party.partyDetail.r2_1_lose != 0 ) {
            loseCount += this.party.partyDetail.r2_1_lose;
        }
        // card set
        int rouleNo = 0;
        enemyCardSet = new Constant.ADV_CARDSET_2_1_TYPE[ 12 ];
        for( int i = 0; i < victoryCount; i++ ) {
            enemyCardSet[rouleNo] = Constant.ADV_CARDSET_2_1_TYPE.VICTORY;
            rouleNo++;
        }
        for( int i = 0; i < loseCount; i++ ) {
            enemyCardSet[rouleNo] = Constant.ADV_CARDSET_2_1_TYPE.LOSE;
            rouleNo++;
        }
        // mix
        for( int i = 0; i < 30; i++ ) {
            int a = UnityEngine.Random.Range( 0, 12 );
            Constant.ADV_CARDSET_2_1_TYPE buff = enemyCardSet[a];
            int b = UnityEngine.Random.Range( 0, 12 );
            enemyCardSet[a] = enemyCardSet[b];
            enemyCardSet[b] = buff;
        }

        for( int i = 0; i < Constant.ADV_CARDSET_COUNT; i++ ) {
            GameObject card = Instantiate(cardPref);
            card.name = "Card_" + i.ToString("00");
            card.transform.SetParent(cardSet.transform, false);
            card.transform.localPosition = cardPositions[i];
            cards.Add(card);
            card.SendMessage("SetCardNo", i);
            card.SendMessage("SetEnemyCard", enemyCardSet[i]);
        }

        yield return new WaitForSeconds(0.05f);

        base.StartCoroutine("FadeInCard");
    }

    //-------------------------------------------
    // Prepared Second step (boss)
    IEnumerator MakeSecondCardSet_Boss() {
        // PARAMETER --
        int victoryCount = Constant.ADV_CARDSET_2_1_VICTORY_BASE;
        int loseCount    = Constant.ADV_CARDSET_2_1_LOSE_BASE;
        // calcurate
        if( this.party.partyDetail.r2_1_victory != 0 ) {
            victoryCount += this.party.partyDetail.r2_1_victory;
        }
        if( this.party.partyDetail.r2_1_lose != 0 ) {
            loseCount += this.party.partyDetail.r2_1_lose;
        }
        // change parameter for boss
        victoryCount -= 2;
        loseCount += 2;
        // card set
        int rouleNo = 0;
        enemyCardSet = new Constant.ADV_CARDSET_2_1_TYPE[ 12 ];
        for( int i = 0; i < victoryCount; i++ ) {
            enemyCardSet[rouleNo] = Constant.ADV_CARDSET_2_1_TYPE.VICTORY;
            rouleNo++;
        }
        for( int i = 0; i < loseCount; i++ ) {
            enemyCardSet[rouleNo] = Constant.ADV_CARDSET_2_1_TYPE.LOSE;
            rouleNo++;
        }
        // mix
        for( int i = 0; i < 30; i++ ) {
            int a = UnityEngine.Random.Range( 0, 12 );
            Constant.ADV_CARDSET_2_1_TYPE buff = enemyCardSet[a];
            int b = UnityEngine.Random.Range( 0, 12 );
            enemyCardSet[a] = enemyCardSet[b];
            enemyCardSet[b] = buff;
        }

        for( int i = 0; i < Constant.ADV_CARDSET_COUNT; i++ ) {
            GameObject card = Instantiate(cardPref);
            card.name = "Card_" + i.ToString("00");
            card.transform.SetParent(cardSet.transform, false);
            card.transform.localPosition = cardPositions[i];
            cards.Add(card);
            card.SendMessage("SetCardNo", i);
            // The slots hold the same VICTORY and LOSE values as the enemy board; only the message
            // sent to each card differs.
            card.SendMessage("SetBossCard", enemyCardSet[i]);
        }

        yield return new WaitForSeconds(0.05f);

        base.StartCoroutine("FadeInCard");
    }


    //-------------------------------------------
    // Prepared Second step (tresure)
    IEnumerator MakeSecondCardSet_Tresure() {
        // PARAMETER --
        int itemCount  = Constant.ADV_CARDSET_2_2_ITEM_BASE;
        int moneyCount = Constant.ADV_CARDSET_2_2_MONEY_BASE;
        int trapCount  = Constant.ADV_CARDSET_2_2_TRAP_BASE;
        // calcurate
        if( this.party.partyDetail.r2_2_item != 0 ) {
            // Item, money and trap counts follow the same modifier rule, fill in that order, and
            // their sum must fit in the 12 slots.
            itemCount += this.party.partyDetail.r2_2_item;
        }
        if( this.party.partyDetail.r2_2_money != 0 ) {
            moneyCount += this.party.partyDetail.r2_2_money;
        }
        if( this.party.partyDetail.r2_2_trap != 0 ) {
            trapCount += this.party.partyDetail.r2_2_trap;
        }
        // card set
        int rouleNo = 0;
        tresureCardSet = new Constant.ADV_CARDSET_2_2_TYPE[ 12 ];
        for( int i = 0; i < itemCount; i++ ) {
            tresureCardSet[rouleNo] = Constant.ADV_CARDSET_2_2_TYPE.ITEM;
            rouleNo++;
        }
        for( int i = 0; i < moneyCount; i++ ) {
            tresureCardSet[rouleNo] = Constant.ADV_CARDSET_2_2_TYPE.MONEY;
            rouleNo++;
        }
        for( int i = 0; i < trapCount; i++ ) {
            tresureCardSet[rouleNo] = Constant.ADV_CARDSET_2_2_TYPE.TRAP;
            rouleNo++;
        }
        // mix
        for( int i = 0; i < 30; i++ ) {
            int a = UnityEngine.Random.Range( 0, 12 );
            Constant.ADV_CARDSET_2_2_TYPE buff = tresureCardSet[a];
            int b = UnityEngine.Random.Range( 0, 12 );
            tresureCardSet[a] = tresureCardSet[b];
            tresureCardSet[b] = buff;
        }

        for( int i = 0; i < Constant.ADV_CARDSET_COUNT; i++ ) {
            GameObject card = Instantiate(cardPref);
            card.name = "Card_" + i.ToString("00");
            card.transform.SetParent(cardSet.transform, false);
            card.transform.localPosition = cardPositions[i];
            cards.Add(card);
            card.SendMessage("SetCardNo", i);
            card.SendMessage("SetTresureCard", tresureCardSet[i]);
        }

        yield return new WaitForSeconds(0.05f);

        base.StartCoroutine("FadeInCard");
    }


    /// <summary>
    /// Removes the prompt spawned by FadeInCard, found by the name SelectCardMsg; it does nothing
    /// when no such object exists.
    /// </summary>
    public void DeleteSelectMsg() {
        if (GameObject.Find("SelectCardMsg") ) {
            Destroy( GameObject.Find("SelectCardMsg") );
        }
    }

    //-------------------------------------------
    // Action second step / step SECOND_ACTION
    public void ActionStepStart() {
        // Dispatches on step after a card is chosen. For SECOND_BATTLE the bool argument is true
        // only when the picked card is VICTORY; string-based StartCoroutine passes this one
        // argument to the coroutine.
        if( step == Constant.ADV_STEP.FIRST ) {
            base.StartCoroutine("ActionStep");
        } else if( step == Constant.ADV_STEP.SECOND_BATTLE ) {
            base.StartCoroutine("ActionSecondBattle", activeType_Second_1 == Constant.ADV_CARDSET_2_1_TYPE.VICTORY);
        } else if( step == Constant.ADV_STEP.SECOND_BOSS ) {
            base.StartCoroutine("ActionSecondBoss");
        } else if( step == Constant.ADV_STEP.SECOND_TREASURE ) {
            base.StartCoroutine("ActionSecondTreasure");
        }
    }

    /// <summary>
    /// The background tween runs for 5 s, but cards start flipping after 3 s, so the reveal
    /// overlaps the scroll. The selected card flips first, then each child of CardSet 0.02 s apart.
    /// </summary>
    public IEnumerator ActionStep() {
        actionSet.SetActive(true);
        actionChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.WALK2);
        // background
        GameObject actionBg = actionSet.transform.Find("scrollBg").gameObject;
        Hashtable hash = new Hashtable();
        hash.Add("x", scrollBgEndPosition.x);
        hash.Add("time", 5f);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        iTween.MoveTo( actionBg, hash);
        yield return new WaitForSeconds( 3f );

        selectedCard.SendMessage("ReverseAnimation");
        yield return new WaitForSeconds( 0.2f );
        foreach( Transform unselectedCard in GameObject.Find("CardSet").transform ) {
            unselectedCard.gameObject.SendMessage("ReverseAnimation");
            yield return new WaitForSeconds( 0.02f );
        }

        // Branches on the first card. ENEMY picks a random sprite (the int Range excludes Length,
        // so the array must just be non-empty), BOSS uses actionBossSprite, TREASURE spawns a
        // chest, and NONE spawns nothing and leaves actionObject unchanged.
        switch( activeType_First ) {
        case Constant.ADV_CARDSET_1_TYPE.ENEMY:
            actionObject = Instantiate( monster );
            Sprite enemySprite = actionEnemySprite[ UnityEngine.Random.Range(0, actionEnemySprite.Length ) ];
            actionObject.GetComponent<Image>().sprite = enemySprite;
            yield return new WaitForSeconds( 1.5f );
            base.StartCoroutine("ActionEnemy");
            break;
        case Constant.ADV_CARDSET_1_TYPE.BOSS:
            actionObject = Instantiate( monster );
            actionObject.GetComponent<Image>().sprite = actionBossSprite;
            yield return new WaitForSeconds( 1.5f );
            base.StartCoroutine("ActionBoss");
            break;
        case Constant.ADV_CARDSET_1_TYPE.TREASURE:
            actionObject = Instantiate( chest );
            yield return new WaitForSeconds( 1.5f );
            base.StartCoroutine("ActionTresure");
            break;
        case Constant.ADV_CARDSET_1_TYPE.NONE:
            yield return new WaitForSeconds( 1.5f );
            base.StartCoroutine("ActionNone");
            break;
        }
    }

    public void SelectedCard() {
        proc_status = ADV_PROC_STATUS.SELECTED;
    }

    /// <summary>
    /// Fades out each card 0.02 s apart (0.24 s for 12 cards), then the tutorial card if
    /// SelectCardSet holds one. Callers start it without waiting, so it runs alongside them. Clear
    /// drops only the list's references; the card objects are not destroyed here. SelectCardSet
    /// must exist, or the Find result is null when dereferenced.
    /// </summary>
    IEnumerator ResetCardSet() {
        for( int i = 0; i < cards.Count; i++ ) {
            ( cards[i] as GameObject).SendMessage("FadeOutCard");
            yield return new WaitForSeconds( 0.02f );
        }
        if( GameObject.Find("SelectCardSet").transform.Find("tuto_card") ) {
            GameObject.Find("SelectCardSet").transform.Find("tuto_card").SendMessage("FadeOutCard");
        }
        cards.Clear();
    }

    /// <summary>
    /// step is set first, so a later ActionStepStart takes the battle branch. The cards fade out
    /// during the next 0.5 s, before the battle begins.
    /// </summary>
    IEnumerator ActionEnemy() {

        step = Constant.ADV_STEP.SECOND_BATTLE;

		SoundManager.Instance.PlayBGM( SoundManager.ENUM_BGM.BATTLE , 0.6f, true );

        // card fade out
        yield return new WaitForSeconds(0.5f);
        base.StartCoroutine("ResetCardSet");

        // wait
        yield return new WaitForSeconds(0.5f);

        // Battle!
        BattleEnemy();

    }

    /// <summary>
    /// Same sequence as ActionEnemy, but with SECOND_BOSS, and a total of 1.5 s passes before
    /// BattleStrong.
    /// </summary>
    IEnumerator ActionBoss() {

        step = Constant.ADV_STEP.SECOND_BOSS;

		SoundManager.Instance.PlayBGM( SoundManager.ENUM_BGM.BATTLE , 0.6f, true );

        // card fade out
        yield return new WaitForSeconds(0.5f);
        base.StartCoroutine("ResetCardSet");

        // wait
        yield return new WaitForSeconds(0.5f);

        // wait
        yield return new WaitForSeconds(0.5f);

        // Battle!
        BattleStrong();
    }

    /// <summary>
    /// ResetCardSet starts 0.5 s in and clears the list after about 0.24 s.
    /// MakeSecondCardSet_Tresure starts 2 s later, so the treasure cards are added to an empty
    /// list.
    /// </summary>
    IEnumerator ActionTresure() {

        step = Constant.ADV_STEP.SECOND_TREASURE;

        // card fade out
        yield return new WaitForSeconds(0.5f);
        base.StartCoroutine("ResetCardSet");

        // wait
        yield return new WaitForSeconds(0.5f);

        // Chara action
        actionChara.SendMessage("MoveToUnlockTresure");
        yield return new WaitForSeconds(1.5f);
        base.StartCoroutine("MakeSecondCardSet_Tresure");
    }

    /// <summary>
    /// BattleWin and BattleLose start the same coroutine; the flag decides which result is recorded
    /// and which animations play.
    /// </summary>
    public void BattleWin() {
        base.StartCoroutine("ActionSecondBattle", true);
    }

    public void BattleLose() {
        base.StartCoroutine("ActionSecondBattle", false);
    }

    /// <summary>
    /// Records the outcome, plays the matching animations on both sprites, shows the message 1 s in
    /// and holds it 4 s, then resets the scene and walks to the next stage. A win ends the jump; a
    /// loss stops any tween on actionChara instead.
    /// </summary>
    IEnumerator ActionSecondBattle( bool victory ) {
        if( victory ) {
            // ADD DATA
            if( bossFlg ) {
                resultData.BattleBossWin();
            } else {
                resultData.BattleWin();
            }
            actionChara.SendMessage("Victory");
            actionObject.SendMessage("Lose");
            yield return new WaitForSeconds(1f);
            Instantiate(msgWinEffect);
            yield return new WaitForSeconds(4f);
            actionChara.SendMessage("StopJump");
        } else {
            // ADD DATA
            resultData.BattleLose();
            actionChara.SendMessage("Lose");
            actionObject.SendMessage("Win");
            yield return new WaitForSeconds(1f);
            Instantiate(msgLoseEffect);
            yield return new WaitForSeconds(4f);
            iTween.Stop( actionChara );
        }
        ResetActionSet();
        NextStep();
    }

    /// <summary>
    /// Reveals the boss board, waits 3 s, starts fading the cards out and 2 s later applies the
    /// picked card: VICTORY records a boss win, any other value a loss. bossFlg is not read here.
    /// </summary>
    IEnumerator ActionSecondBoss( ) {
        // 選択したカードを、選択していないときの状態にする = FadeBackだっけ..
        selectedCard.SendMessage("ReverseAnimation");
        yield return new WaitForSeconds( 0.2f );
        foreach( Transform unselectedCard in GameObject.Find("CardSet").transform ) {
            unselectedCard.gameObject.SendMessage("ReverseAnimation");
            yield return new WaitForSeconds( 0.02f );
        }
        // 少し間をおいて
        yield return new WaitForSeconds( 3f );
        // カードセットを消しながら
        base.StartCoroutine("ResetCardSet");
        yield return new WaitForSeconds( 2f );
        // 結果表示
        if( activeType_Second_1 == Constant.ADV_CARDSET_2_1_TYPE.VICTORY ) {     // 勝ち
            resultData.BattleBossWin();
            actionChara.SendMessage("Victory");
            actionObject.SendMessage("Lose");
            yield return new WaitForSeconds(1f);
            Instantiate(msgWinEffect);
            yield return new WaitForSeconds( 2f );
            iTween.Stop( actionChara );
        } else {
            resultData.BattleLose();
            actionChara.SendMessage("Lose");
            actionObject.SendMessage("Win");
            yield return new WaitForSeconds(1f);
            Instantiate(msgLoseEffect);
            yield return new WaitForSeconds( 2f );
            iTween.Stop( actionChara );
        }
        ResetActionSet();
        NextStep();
    }

    /// <summary>
    /// Reveals the treasure board, opens the chest and, 2 s later, fades the cards out while
    /// applying the picked card. Each case records its result before its effects: money plays ten
    /// coin sounds 0.1 s apart, item shows chest_ItemPref under actionObjDaiza for 5 s, trap
    /// switches the sprite to its TRAP action.
    /// </summary>
    IEnumerator ActionSecondTreasure( ) {
        // 選択したカードを、選択していないときの状態にする = FadeBackだっけ..
        selectedCard.SendMessage("ReverseAnimation");
        yield return new WaitForSeconds( 0.2f );
        foreach( Transform unselectedCard in GameObject.Find("CardSet").transform ) {
            unselectedCard.gameObject.SendMessage("ReverseAnimation");
            yield return new WaitForSeconds( 0.02f );
        }
        // 宝箱あける
        actionObject.SendMessage("OpenChest");
        yield return new WaitForSeconds( 2f );
        // カードセットを消しながら
        base.StartCoroutine("ResetCardSet");

        GameObject msg = null;

        switch( activeType_Sedond_2 ) {
        case Constant.ADV_CARDSET_2_2_TYPE.MONEY:
            resultData.TreasureMoney();
            Instantiate(goldSplashEffect);
            for( int i = 0; i < 10; i++ ) {
                yield return new WaitForSeconds(0.1f);
                SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.COIN , 0.7f );
            }
            Instantiate(msgMoneyEffect);
            yield return new WaitForSeconds( 4f );
            Destroy( msg );
            break;
        case Constant.ADV_CARDSET_2_2_TYPE.ITEM:
            resultData.TreasureItem();
			SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.ITEM , 0.7f );
            Instantiate(itemSplashEffect);
                // demo chara post
                GameObject item = Instantiate( chest_ItemPref );
                item.name = "money1";
                item.transform.SetParent(GameObject.Find("actionObjDaiza").transform, false);
                item.transform.localPosition = new Vector3( 0, -50, 0 );
            yield return new WaitForSeconds( 1.0f );
            Instantiate(msgItemEffect);
            yield return new WaitForSeconds( 4f );
            Destroy( msg );
            Destroy( item );
            break;
        case Constant.ADV_CARDSET_2_2_TYPE.TRAP:
            resultData.TreasureTrap();
            Instantiate(chest_trapEffect);
            SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.ADV_BAKUHA , 0.7f );
            actionChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.TRAP);
            yield return new WaitForSeconds( 1.0f );
            Instantiate(msgTrapEffect);
            yield return new WaitForSeconds( 4f );
            Destroy( msg );
            break;
        }
        ResetActionSet();
        NextStep();
    }

    /// <summary>
    /// Empty scene: the sprite stops, flips its x scale twice to look around, then walks to
    /// chara_walk_end_position. The 2.2 s wait outlasts the 2 s tween, so the walk completes before
    /// ResetActionSet.
    /// </summary>
    IEnumerator ActionNone()
    {
        yield return new WaitForSeconds(1.0f);
        // カードセットを消す
        base.StartCoroutine("ResetCardSet");

        actionChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.STOP2);
        // みられてるかきょろきょろ
        yield return new WaitForSeconds(1.0f);
        // An x scale of -1 mirrors the sprite horizontally; setting it back to 1 restores its
        // facing.
        actionChara.transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        actionChara.transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(1.0f);
        actionChara.transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        actionChara.transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.5f);
        // 歩き再開
        actionChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.WALK2);
        Hashtable hash = new Hashtable();
        hash.Add("x", chara_walk_end_position);
        hash.Add("time", 2f );
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.linear );
        iTween.MoveTo( actionChara, hash );
        yield return new WaitForSeconds(2.2f);
        ResetActionSet();
        NextStep();
    }

    /// <summary>
    /// Returns the action scene to its start: step FIRST, so the next ActionStepStart opens a first
    /// board; the scroll background, found by name, back at its start position; the spawned monster
    /// or chest destroyed; and actionSet hidden. It must run before NextStep starts the next walk.
    /// </summary>
    private void ResetActionSet()
    {
        step = Constant.ADV_STEP.FIRST;
        actionChara.SendMessage("ResetPosition");
        GameObject.Find("scrollBg").transform.localPosition = scrollBgStartPosition;
        actionSet.SendMessage("BattleEnd");
        Destroy(actionObject);
        actionSet.SetActive(false);
    }

	public AdventureResultData GetAdventureResult()
    {
		return resultData;
	}


	/// <summary>
	/// Fades the board in 0.02 s per card, then 0.2 s later allows selection and shows the prompt.
	/// With a tutorial present, stages 1 and 2 advance the tutorial, stage 2 also clears
	/// tutoBattleFlg, and stage 3 or later calls AdvStep.
	/// </summary>
	IEnumerator FadeInCard() {
		foreach(GameObject card in cards) {
			card.SendMessage("FadeInCard");
			yield return new WaitForSeconds( 0.02f );
		}
		yield return new WaitForSeconds( 0.2f );
		proc_status = ADV_PROC_STATUS.SELECT;

        Instantiate( msgPlzSelectCardPref );

        if( GameObject.Find("TutorialSet") ) {
            if( stage < 3 ) {
                if( stage == 2 ) {
                    gameData.saveData.tutoBattleFlg = false;
                }
                GameObject.Find("TutorialSet").GetComponent<TutorialManager>().NextTutorial();
            } else {
                GameObject.Find("TutorialSet").GetComponent<TutorialManager>().AdvStep();
            }
        }
	}


}
