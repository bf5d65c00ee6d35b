using UnityEngine;
using System.Collections;

public class RealTimeClock : MonoBehaviour {

	public bool useRealTime;
	public bool trackTime = true;
	public float updateEverySeconds = 1.0f;
	public Color clockBodyColour;
	public bool showSecondsHand=true;
	public int startSetHour;
	public int startSetMinute;
	public int startSetSecond;

	private GameObject HourHand;
	private GameObject MinuteHand;
	private GameObject SecondHand;
	private int hour;
	private int minute;
	private float sec;
	private float exactHour;
	private float exactMinute;
	private const float HOURMAX = 24;
	private const float MINUTEMAX = 60;
	private const float SECONDMAX = 60;
	private const float HOURStoDEGREES = 30;
	private const float MINUTEStoDEGREES = 6;
	private const float SECONDStoDEGREES = 6;
	private const float SECONDStoMINUTES = 0.016666666666666666666666666666667f; //1/60
	private const float MINUTEStoHOURS = 0.016666666666666666666666666666667f; //1/60
	private int modelRotationError;
	private bool timeEnded;
	private int firstStartHour;
	private int firstStartMinute;
	private int firstStartSecond;

	void Start(){

		// set private vars
		firstStartHour = startSetHour;
		// Kept so CalculateTime can spot inspector edits to the start time while it runs.
		firstStartMinute = startSetMinute;
		firstStartSecond = startSetSecond;

		// Getting the models
		GetHands();

		//  Setting the time at the start of the game
		if( useRealTime ){
			sec = System.DateTime.Now.Second;
			minute = System.DateTime.Now.Minute;
			hour = System.DateTime.Now.Hour;
		}else{
			sec = startSetSecond;
			minute = startSetMinute;
			hour = startSetHour;
			// exactMinute and exactHour are fractional positions (minutes, hours) used only in
			// simulated mode; for example 3:30 gives exactHour 3 + 30/60 = 3.5, or 105 degrees.
			exactMinute = startSetMinute;
			CheckTimeValues();
			exactHour = startSetHour + (startSetMinute * MINUTEStoHOURS); 
		}
		//	Setting the rotation of the hand on the first game frame or on Start
		SetHands();

		if( trackTime == true ){
			StartCoroutine(CalculateTime());
		}
		
	}// Start()

	IEnumerator CalculateTime(){

		while (trackTime) {

			// Actually use real time on this PC
			if( useRealTime ){
				
				sec = System.DateTime.Now.Second;
				minute = System.DateTime.Now.Minute;
				hour = System.DateTime.Now.Hour;
				
				SetHands();
		
			}

			// Use non-realtime and start clock at time specified on inspector
			else{
				
				if( startSetHour != firstStartHour || startSetMinute != firstStartMinute || startSetSecond != firstStartSecond ){
					sec = startSetSecond;
					minute = startSetMinute;
					hour = startSetHour;
					exactMinute = startSetMinute;
					CheckTimeValues();
					exactHour = startSetHour + (startSetMinute * MINUTEStoHOURS); 
					firstStartHour = startSetHour;
					firstStartMinute = startSetMinute;
					firstStartSecond = startSetSecond;
				}

				sec += updateEverySeconds;
				// Advances the minute hand by updateEverySeconds/60 minutes, so one second moves
				// it 1/60 minute.
				exactMinute += updateEverySeconds * SECONDStoMINUTES;
				// One second moves the hour hand 1/3600 hour; over 3600 ticks that adds up to a
				// full hour.
				exactHour += updateEverySeconds * SECONDStoMINUTES * MINUTEStoHOURS;
				
				CheckTimeValues();

				SetHands();

			}	

			yield return new WaitForSeconds(updateEverySeconds);
		}
		
		// Reached only after trackTime goes false; Update then starts the loop again, so the
		// coroutine restarts whenever the loop exits.
		timeEnded = true;
		// Writes the current time back into the start fields so a restart carries on from here.
		startSetHour = hour;
		startSetMinute = minute;
		print (sec);
		startSetSecond = (int)sec;
	}// calculateTime()

	void Update(){
		
		// Each exit of the loop starts one new coroutine, so only one loop runs at a time.
		if (timeEnded) {
			timeEnded = false;
			StartCoroutine(CalculateTime());
		}

	}

	public string GetTime(){
		return(hour + ":" + minute +":" + sec);	
	}

	// make sure no values are outside their range. Such as 61 seconds - set to 0. IE: 60 minutes -  set to 0 and 1 hour
	void CheckTimeValues(){
		// Only wraps by one step; this works because each tick adds less than a full unit.
		if( sec >= SECONDMAX ){
			sec = 0;
			minute++;
			exactMinute = minute;
		}
		
		if( minute >= MINUTEMAX ){
			minute = 0;
			hour++;
			exactHour = hour;
			exactMinute = 0;
		}
		
		if( hour >= HOURMAX ){
			hour = 0;
			exactHour = 0;
		}

	}// CheckTimeValues()

	// Set the real clocks rotations
	void SetHands(){
		
		if( useRealTime ){

			if( showSecondsHand == true ){
				SecondHand.transform.localRotation = Quaternion.Euler( 0, 0, -(sec * SECONDStoDEGREES + modelRotationError));
			}
			
			// Real-time hands are negated and simulated ones are not, so the two modes turn in
			// opposite directions unless the model is set up to match.
			MinuteHand.transform.localRotation = Quaternion.Euler( 0, 0, -(minute * MINUTEStoDEGREES + modelRotationError));
			// Adds 0.5 degrees per minute, so at 3:30 the hour hand sits at 105 degrees, halfway
			// to the 4.
			HourHand.transform.localRotation = Quaternion.Euler( 0, 0, -((hour * HOURStoDEGREES) + (minute * 0.5f) + modelRotationError));

		}else{
				
			if( showSecondsHand == true ){
				SecondHand.transform.localRotation = Quaternion.Euler( 0, 0, sec * SECONDStoDEGREES + modelRotationError);
			}
						
			MinuteHand.transform.localRotation = Quaternion.Euler( 0, 0, exactMinute * MINUTEStoDEGREES + modelRotationError);
			HourHand.transform.localRotation = Quaternion.Euler( 0, 0, exactHour * HOURStoDEGREES + modelRotationError);
		}
	}// SetHands()


	// Getting the clocks hand Gameobjects
	void GetHands(){

		// Find returns null for a missing child; the hand is then left null for the check below.
		HourHand = transform.Find("HourHand")?.gameObject;
		MinuteHand = transform.Find("MinuteHand")?.gameObject;
		SecondHand = transform.Find("SecondHand")?.gameObject;

		//  Error checking. If any hands from the models are missing or incorrect name, then
		// the script will not run or move the clock`s hands
		if( HourHand == null || MinuteHand == null ){
			trackTime = false;
			print("Could not find one of the hand models. Make sure they are nammed correctly to HourHand, MinuteHand, and SecondHand. And also are children of the Clock Model");
		}

	}// GetHands()


	void ChangeClockColor(){

		Material[] mats = gameObject.GetComponent<Renderer>().materials;
		foreach (Material mat in mats) {
			if( mat.name == "ClockBody (Instance)" ){
				mat.color = clockBodyColour;
			}
		}
	}
}
