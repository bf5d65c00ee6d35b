/*
 * Plays a timed opening sequence and then loads the NameMaking scene. The Opening coroutine is the
 * clock: it starts a long upward scroll of openingString and launches four scene coroutines at
 * fixed offsets. Each scene coroutine instantiates prefabs under imgField and drives them with
 * iTween. Tweens started on this object call private methods by name each frame, and those methods
 * read shared fields. So targetObj, scene3Objs, scene4Objs and filterFadeColor must be assigned
 * before the matching tween runs. frontFilter covers the picture between scenes, and SkipOpening
 * jumps straight to the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// ================================================ //
//		Opening制御
// ================================================ //
public class OpeningManager : MonoBehaviour
{
	/// <summary>
	/// Parent for every background and prop the scenes instantiate; they are attached with
	/// worldPositionStays false, so their prefab layout stays relative to it.
	/// </summary>
	public GameObject imgField;
	public GameObject[] imgOpeningBg;
	public GameObject[] imgOpeningScn3Objs;
	public GameObject[] imgOpeningScn4Objs;
	public Image frontFilter;
	/// <summary>
	/// Colour of the most recent FadeInFilter or FadeOutFilter call. ProcFadeFilter pairs its RGB
	/// with the tweened alpha, so a later fade call also recolours a fade still running.
	/// </summary>
	private Color filterFadeColor;
	/// <summary>
	/// Object scaled by ZoomSchene1 and ZoomSchene2. Scenes 1 and 2 each reassign it, so their zoom
	/// tween must start only after it is set.
	/// </summary>
	private GameObject targetObj;
	/// <summary>
	/// Scene 3's background at index 0 and its three tree props at 1 to 3, all scaled together by
	/// ZoomSchene3.
	/// </summary>
	private GameObject[] scene3Objs;
	/// <summary>
	/// Scene 4's background, desk, book and dark object at indices 0 to 3. FadeDesk, FadeBook and
	/// MoveScene4Bg read it by those exact indices.
	/// </summary>
	private GameObject[] scene4Objs;
	public Text openingString;
	public GameObject stringFilter;
	/// <summary>
	/// Horizontal sweep range for stringFilter; MoveStringFilter reads only the end value, 1140.
	/// </summary>
	private float[] filterMoveRange = new float[2]{ 0f, 1140f };
	//=======================================================//
	// Use this for initialization
	//=======================================================//
	void Start ()
	{
		if (GoogleAnalytics.instance) 
		{
			GoogleAnalytics.instance.LogScreen( "Opening" );
		}
		// Opening ends by loading the next scene itself, so nothing else has to stop the sequence.
		StartCoroutine( "Opening" );
		SoundManager.Instance.PlayBGM( SoundManager.ENUM_BGM.OPENING, 0.6f, true );
	}
	
	/// <summary>
	/// Master timeline: scenes start at 0, 15, 38 and 58 s, and NameMaking loads at 87 s
	/// (15+23+20+29). That matches the 87 s text scroll from MoveString. The scene coroutines run
	/// alongside this one, so lengthening a scene does not shift the later start times.
	/// </summary>
	private IEnumerator Opening()
	{
		MoveString();
		StartCoroutine("OpeningSchene1");

		//	右に移動し始めるまで
		yield return new WaitForSeconds(15f);
		StartCoroutine("OpeningSchene2");
		
		
		//	左の木が出きるまで
		yield return new WaitForSeconds(23f);
		StartCoroutine("OpeningSchene3");
		
		//	女の子が机に気がつくまで
		yield return new WaitForSeconds(20f);
		StartCoroutine("OpeningSchene4");
		
		//	次の画面へ
		yield return new WaitForSeconds(29f);
		SceneManager.LoadScene("NameMaking");
	}


	/// <summary>
	/// Scene 1 lasts about 13.5 s. It runs a 1 s fade-in from black, then a 5 s vertical slide,
	/// then a 2 s zoom from 1x to 2x under a white fade-out. The background is then destroyed, and
	/// the screen stays white until scene 2 starts at 15 s.
	/// </summary>
	private IEnumerator OpeningSchene1(){
		
		//	背景生成
		GameObject imgbg = Instantiate( imgOpeningBg[0] );
		imgbg.transform.SetParent( imgField.transform, false );
		// Starts 857.7576 units below the origin; the slide below brings it to -38.758, a rise of
		// about 819 units.
		imgbg.transform.localPosition = new Vector2( 0, -857.7576f);
		
		//	先に演出する背景にターゲット
		targetObj = imgbg;
		
		
		//	明るさを調整
		FadeInFilter( 1f, new Color( 0f, 0f, 0f));
		// Lets the 1 s fade finish and then holds one more second before the slide.
		yield return new WaitForSeconds(2f);
		
		
		//	右に寄せる移動
		Hashtable hash = new Hashtable();
        hash.Add("time", 5f);
        hash.Add("y", -38.758f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
		iTween.MoveTo(imgbg, hash);
		// 5 s of slide plus 4 s of hold, so the zoom starts 11 s into the scene.
		yield return new WaitForSeconds(9f);
		
		
		//	ズームアウトしていく
		hash = new Hashtable();
        hash.Add("time", 2f);
        hash.Add("from", 1f);
        hash.Add("to", 2f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
        hash.Add("onupdate", "ZoomSchene1");
        // The value tween runs on this object, not on imgbg. The 2.5 s wait below lets both the 2
        // s zoom and the 2 s white fade finish before imgbg is destroyed.
        iTween.ValueTo(gameObject, hash);
		FadeOutFilter( 2f, new Color( 1f, 1f, 1f));
		yield return new WaitForSeconds(2.5f);
		
		
		//	背景を削除
		Destroy(imgbg);
	}

	

	//	第2シーン
	private IEnumerator OpeningSchene2(){
		
		//	薄闇から明るさを定着
		FadeInFilter( 0.5f, new Color( 1f, 1f, 1f));
		//	背景生成
		GameObject imgbg = Instantiate( imgOpeningBg[1] );
		imgbg.transform.SetParent( imgField.transform, false);
		// Zero offsets on both corners make the rect span exactly its anchors.
		imgbg.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		imgbg.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		// targetObj changes only after this wait, so no zoom may start during these 2 s.
		yield return new WaitForSeconds(2f);
		
		//	先に演出する背景にターゲット
		targetObj = imgbg;
		
		//	先ズーム
		
		Hashtable hash = new Hashtable();
        hash.Add("time", 15f);
        hash.Add("from", 1f);
        hash.Add("to", 4.472f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
        hash.Add("onupdate", "ZoomSchene2");
        // Slow 15 s zoom from 1x to 4.472x. The second zoom below starts from exactly 4.472, so
        // the scale does not jump.
        iTween.ValueTo(gameObject, hash);
		
		//	ゆさっと
		Hashtable yusaHash = new Hashtable();
		yusaHash.Add("y", -0.3f);
		yusaHash.Add("time", 1f);
		yusaHash.Add("looptype", iTween.LoopType.pingPong);
		yusaHash.Add("easetype", iTween.EaseType.linear);
		yusaHash.Add("islocal", true);
		// Adds -0.3 to local y over 1 s and ping-pongs back endlessly, giving a small sway until
		// iTween.Stop below.
		iTween.MoveAdd (imgbg, yusaHash);
		
		yield return new WaitForSeconds(15f);
		
		// Stops the tweens on imgbg, which ends the endless sway. The zoom is a ValueTo on this
		// object and has already run its 15 s.
		iTween.Stop(imgbg);
		
		hash = new Hashtable();
        hash.Add("time", 3f);
        hash.Add("from", 4.472f);
		//	画面移行するまで
		hash.Add("to", 8f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
        hash.Add("onupdate", "ZoomSchene2");
        // 3 s zoom from 4.472x to 8x. The white fade starts 2 s in, and imgbg is destroyed 4 s in,
        // after the zoom has ended. The scene takes 21 s of its 23 s slot.
        iTween.ValueTo(gameObject, hash);
		//	画面移行するまで
		yield return new WaitForSeconds(2f);
		
		FadeOutFilter( 1f, new Color( 1f, 1f, 1f));
		yield return new WaitForSeconds(2f);
		
		//	背景を削除
		Destroy(imgbg);
	}


	//	第3シーン
	private IEnumerator OpeningSchene3(){
		
		// The zoom indexes every slot, so all four must be filled before it starts 3 s later.
		scene3Objs = new GameObject[4];
		//	薄闇から明るさを定着
		FadeInFilter( 0.5f, new Color( 1f, 1f, 1f));
		//	背景生成
		GameObject imgbg = Instantiate( imgOpeningBg[2] );
		imgbg.transform.SetParent( imgField.transform, false );
		imgbg.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		imgbg.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		scene3Objs[0] = imgbg;
		
		GameObject wood1 = Instantiate( imgOpeningScn3Objs[0] );
		wood1.transform.SetParent( imgField.transform, false );
		// Each tree is placed and sized with fixed offsets inside imgField. Being added after the
		// background, each one draws above it.
		wood1.transform.localPosition = new Vector2( 90f, 5.9f );
		wood1.GetComponent<RectTransform>().offsetMax = new Vector2( 100f, 0f);
		wood1.GetComponent<RectTransform>().offsetMin = new Vector2( 0f, 0f );
		scene3Objs[1] = wood1;

		GameObject wood2 = Instantiate( imgOpeningScn3Objs[1] );
		wood2.transform.SetParent( imgField.transform, false );
		wood2.transform.localPosition = new Vector2( -90f, 25f );
		wood2.GetComponent<RectTransform>().offsetMax = new Vector2( -212f, -49f);
		wood2.GetComponent<RectTransform>().offsetMin = new Vector2( 0.00201416f, 23f );
		scene3Objs[2] = wood2;
		
		GameObject wood3 = Instantiate( imgOpeningScn3Objs[2] );
		wood3.transform.SetParent( imgField.transform, false );
		wood3.transform.localPosition = new Vector2( -2f, 74f);
		scene3Objs[3] = wood3;
		
		//	先ズーム
		//	先に演出する背景にターゲット
		targetObj = imgbg;
		
		yield return new WaitForSeconds(3f);
		Hashtable hash = new Hashtable();
        hash.Add("time", 10f);
        hash.Add("from", 1f);
        hash.Add("to", 2f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
        hash.Add("onupdate", "ZoomSchene3");
        // 10 s zoom from 1x to 2x. ZoomSchene3 applies each value to the background and all three
        // trees.
        iTween.ValueTo(gameObject, hash);
		
		
		
		yield return new WaitForSeconds(2f);
		
		//	左の木が出ていく
		Hashtable wood3Hash = new Hashtable();
		wood3Hash.Add("x", -796f);
		wood3Hash.Add("time", 5f);
		wood3Hash.Add("easetype", iTween.EaseType.linear);
		wood3Hash.Add("islocal", true);
        wood3Hash.Add("oncompletetarget", gameObject);
        // The trees leave one after another at 5, 6 and 8 s into the scene, each over 5 s. wood3
        // and wood2 move left to x -796 and -680, and wood1 moves right to 796.
        iTween.MoveTo(wood3, wood3Hash);
		
		yield return new WaitForSeconds(1f);
		
		Hashtable wood1Hash = new Hashtable();
		wood1Hash.Add("x", 796f);
		wood1Hash.Add("time", 5f);
		wood1Hash.Add("easetype", iTween.EaseType.linear);
		wood1Hash.Add("islocal", true);
        wood1Hash.Add("oncompletetarget", gameObject);
        iTween.MoveTo(wood1, wood1Hash);
		
		yield return new WaitForSeconds(2f);
		
		Hashtable wood2Hash = new Hashtable();
		wood2Hash.Add("x", -680f);
		wood2Hash.Add("time", 5f);
		wood2Hash.Add("easetype", iTween.EaseType.linear);
		wood2Hash.Add("oncompletetarget", gameObject);
		wood2Hash.Add("islocal", true);
        iTween.MoveTo(wood2, wood2Hash);
		
		yield return new WaitForSeconds(8f);
		
		// Black fade at 16 s into the scene; scene 4 starts at 20 s and fades in from black.
		FadeOutFilter( 1f, new Color( 0f, 0f, 0f));
		yield return new WaitForSeconds(2f);
		
		//	背景を削除
		Destroy(imgbg);
	}
	
	
	
	//	第4シーン
	private IEnumerator OpeningSchene4(){
		// The indices set below are the ones FadeDesk (1), FadeBook (2) and MoveScene4Bg (0) rely
		// on.
		scene4Objs = new GameObject[4];
		//	薄闇から明るさを定着
		FadeInFilter( 0.5f, new Color( 0f, 0f, 0f));
		//	背景生成
		GameObject imgbg = Instantiate( imgOpeningBg[3] );
		imgbg.transform.SetParent( imgField.transform, false );
		imgbg.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		imgbg.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		scene4Objs[0] = imgbg;
		
		GameObject desk = Instantiate( imgOpeningScn4Objs[0] );
		desk.transform.SetParent( imgField.transform, false );
		desk.GetComponent<RectTransform>().offsetMax = new Vector2( -200f, -200f );
		desk.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
		scene4Objs[1] = desk;
		
		GameObject book = Instantiate( imgOpeningScn4Objs[1] );
		book.transform.SetParent( imgField.transform, false );
		book.transform.localPosition = new Vector2( -90f, 25f );
		book.GetComponent<RectTransform>().offsetMax = new Vector2( -170f, -300f);
		book.GetComponent<RectTransform>().offsetMin = new Vector2( 130f, 0f );
		scene4Objs[2] = book;
		
		GameObject dark = Instantiate( imgOpeningScn4Objs[2] );
		dark.transform.SetParent( imgField.transform, false );
		dark.transform.localPosition = new Vector2( -90f, 25f );
		dark.GetComponent<RectTransform>().offsetMax = new Vector2( 30f, 5f);
		dark.GetComponent<RectTransform>().offsetMin = new Vector2( -36f, 0f );
		scene4Objs[3] = dark;
		
		yield return new WaitForSeconds(3f);
		Hashtable hash = new Hashtable();
        hash.Add("time", 15f);
        hash.Add("from", 1f);
        hash.Add("to", 4f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
        hash.Add("onupdate", "ZoomSchene4");
        // 15 s zoom from 1x to 4x on all four objects, running from 3 s to 18 s into the scene
        // while the book and desk fade.
        iTween.ValueTo(gameObject, hash);
		
		yield return new WaitForSeconds(2f);
		
		//	本をフェードアウト
		Hashtable bookFadeHash = new Hashtable();
		bookFadeHash.Add("time", 1.5f);
		bookFadeHash.Add("from", 1f);
		bookFadeHash.Add("to", 0f);
		bookFadeHash.Add("easetype", iTween.EaseType.linear);
		bookFadeHash.Add("onupdate", "FadeBook");
		// Book alpha goes from 1 to 0 over 1.5 s, starting 5 s in; the desk follows the same way
		// at 7 s.
		iTween.ValueTo(gameObject, bookFadeHash);
		
		yield return new WaitForSeconds(2f);
		
		//	机をフェードアウト
		Hashtable deskFadeHash = new Hashtable();
		deskFadeHash.Add("time", 1.5f);
		deskFadeHash.Add("from", 1f);
		deskFadeHash.Add("to", 0f);
		deskFadeHash.Add("easetype", iTween.EaseType.linear);
		deskFadeHash.Add("onupdate", "FadeDesk");
		iTween.ValueTo(gameObject, deskFadeHash);
		
		yield return new WaitForSeconds(13f);
		
		//	背景を下部へ
		Hashtable bgMoveHash = new Hashtable();
		bgMoveHash.Add("from", 0f);
		bgMoveHash.Add("to", -477f);
		bgMoveHash.Add("time", 5f);
		bgMoveHash.Add("easetype", iTween.EaseType.linear);
		bgMoveHash.Add("onupdate", "MoveScene4Bg");
		// Starts 20 s into the scene and shifts the background down by up to 477 units over 5 s.
		iTween.ValueTo(gameObject, bgMoveHash);
		
		yield return new WaitForSeconds(4f);
		// White fade from 24 s to 26 s. Opening loads NameMaking at 29 s, so the screen stays
		// white for the last 3 s.
		FadeOutFilter( 2f, new Color( 1f, 1f, 1f));
		yield return new WaitForSeconds(2f);
	}
	
	/// <summary>
	/// Tweens frontFilter's alpha from 1 to 0 over timer seconds in the given colour, revealing the
	/// picture beneath.
	/// </summary>
	private void FadeInFilter( float timer, Color color) {
		Hashtable hash = new Hashtable();
		filterFadeColor = color;
		hash.Add("from", 1f);
		hash.Add("to", 0f);
		hash.Add("time", timer);
		hash.Add("onupdate", "ProcFadeFilter");
		iTween.ValueTo(gameObject, hash);
	}
	
	/// <summary>
	/// Reverse of FadeInFilter: alpha goes from 0 to 1, covering the picture in the given colour.
	/// </summary>
	private void FadeOutFilter( float timer, Color color) {
		Hashtable hash = new Hashtable();
		filterFadeColor = color;
		hash.Add("from", 0f);
		hash.Add("to", 1f);
		hash.Add("time", timer);
		hash.Add("onupdate", "ProcFadeFilter");
		iTween.ValueTo(gameObject, hash);
	}
	
	/// <summary>
	/// iTween onupdate target for both fade helpers. The RGB comes from filterFadeColor and the
	/// alpha from the tweened value.
	/// </summary>
	private void ProcFadeFilter(float value) {
		frontFilter.color = new Color(filterFadeColor.r, filterFadeColor.g, filterFadeColor.b , value );
	}
	
	//	第1シーンのズームイン・アウト
	private void ZoomSchene1(float value){
		// Uniform scale applied to whatever targetObj is at the moment, once per frame of the zoom
		// tween.
		targetObj.transform.localScale = new Vector2( value, value );
	}
	
	//	第2シーンのズームイン・アウト
	private void ZoomSchene2(float value){
		targetObj.transform.localScale = new Vector2( value, value );
	}
	//	第3シーンのズームイン・アウト
	private void ZoomSchene3(float value){
		// Applies the same factor to every object of scene 3, background and trees alike.
		for(var i = 0; i < scene3Objs.Length; i++){
			scene3Objs[i].transform.localScale = new Vector2( value, value );
		}
	}
	
	//	第4シーンのズームイン・アウト
	private void ZoomSchene4(float value){
		for(var i = 0; i < scene4Objs.Length; i++){
			scene4Objs[i].transform.localScale = new Vector2( value, value );
		}
	}
	
	//	第4シーンの下クローズ
	private void MoveScene4Bg(float value){
		// Moving offsetMin and offsetMax by the same y shifts the rect vertically and keeps its
		// height.
		scene4Objs[0].GetComponent<RectTransform>().offsetMax = new Vector2(0f, value);
		scene4Objs[0].GetComponent<RectTransform>().offsetMin = new Vector2(0f, value);
	}
	
	//	第4シーンの白フェードアウト
	private void FadeBook( float value ){
		// Index 2 is the book. The Vector4 converts to a white Color, so only the alpha changes.
		scene4Objs[2].GetComponent<Image>().color = new Vector4( 1f, 1f, 1f, value );
	}
	
	//	第4シーンの木フェードアウト
	private void FadeDesk( float value ){
		// Index 1 is the desk; only the alpha changes, as with the book.
		scene4Objs[1].GetComponent<Image>().color = new Vector4( 1f, 1f, 1f, value );
	}
	
	
	private void DestroyObject( GameObject obj ){
		Destroy( obj );
	}
	
	/// <summary>
	/// Shows moji in openingString and restarts the filter sweep over it.
	/// </summary>
	private void OpeningMessage(string moji) {
		openingString.text = moji;
		MoveStringFilter();
	}
	
	
	
	private void MoveString(){
		// The text rises from y -1602 to 1172, which is 2774 units over 87 s, about 31.9 units per
		// second.
		openingString.gameObject.transform.localPosition = new Vector2( 0f, -1602f );
		Hashtable hash = new Hashtable ();
		hash.Add ("y", 1172f);
		hash.Add ("time", 87f);
		hash.Add ("easetype", iTween.EaseType.linear);
		hash.Add ("islocal", true);
		iTween.MoveTo(openingString.gameObject, hash);
	}
	
	
	
	private void MoveStringFilter(){
		// Resetting to the origin first makes each call replay the 5 s sweep from x 0 to 1140.
		stringFilter.transform.localPosition = Vector2.zero;

		Hashtable hash = new Hashtable();
		hash.Add( "x", filterMoveRange[1] );
		hash.Add("time", 5f );
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
		iTween.MoveTo(stringFilter, hash);
	}



	//=======================================================//
	// オープニングをスキップ
	//=======================================================//
	public void SkipOpening()
	{
		// Loads the next scene at once, which ends this scene's coroutines and tweens.
		SceneManager.LoadScene("NameMaking");
	}
}
