/*
 * Drives the side-scrolling run: each frame while the game runs or an ending animation is active,
 * it moves the main camera and the player mob right at a speed equal to the current rage, and it
 * steers the mob vertically toward a touch left of screen centre. Rage is both speed and resource:
 * it decays once per fixed interval at a rate that compounds, and IncreaseRage raises it from
 * damage dealt. When the theme's end tile appears the camera stops, the mob runs on into the gate,
 * and reaching its middle either bashes the gate or ends the game for too little rage. Awake must
 * find exactly one PlayerMob, because Start and every later step read it.
 */
using UnityEngine;

public class MovementManager : MonoSingleton<MovementManager> {
	
	//intro variables
	private bool scrollCamera = true;
	/// <summary>
	/// While true, MoveMob eases the mob in from behind instead of running it at rage speed; it is
	/// cleared once the mob reaches its resting offset behind the camera.
	/// </summary>
	private bool letMobComeIn = true;
	/// <summary>
	/// Camera x minus mob x, captured in Start; whenever the camera follows, it is snapped to mob x
	/// plus this value.
	/// </summary>
	private float introOffset;
	
	private PlayerMob playerMob;
	public GameObject leader;
	public GameObject followers;
	
	//InjurySystem
	private float timeToStanceReset = 1.0f;
	public float swipeDeadzone = 0.2f;

	//endAnimationStuff
	private bool letLeaderMove = false;
	/// <summary>
	/// When set for the ending, MoveMob slides the followers backwards and drains rage until the
	/// leader stops with the LeaderNoRage animation.
	/// </summary>
	public bool LetLeaderMove{
		get{ return letLeaderMove; }
		set{ letLeaderMove = value; }
		}
	private bool letFollowersMove = false;
	/// <summary>
	/// When set, only the followers keep moving forward and the leader plays LeaderNoGateBash once;
	/// either ending flag keeps Update moving camera and mob after the game stops running.
	/// </summary>
	public bool LetFollowersMove{
		get{return letFollowersMove; }
		set{letFollowersMove = value; }
		}
	
	public RageGroup rage;
	[System.Serializable]
	public class RageGroup{
		/// <summary>
		/// Rage doubles as forward speed: camera and mob translate by current times deltaTime each
		/// frame.
		/// </summary>
		public float current = 2.0f;
		public float min = 0.5f;
			
		/// <summary>
		/// Fraction of a rage level's span lost per second; it is multiplied by decreaseAfter so a
		/// whole interval's loss is applied at once.
		/// </summary>
		public float decreasePercentagePerSecond = 0.2f;
		
		/// <summary>
		/// Length in seconds of one decay interval.
		/// </summary>
		public float decreaseAfter = 20.0f;
		
		/// <summary>
		/// Clamped to 0..1 in Start, then shrunk once per RageDecay level to give the growth
		/// applied to the decay rate after each interval.
		/// </summary>
		public float decayIncreaseFactor = 0.1f;
		
		
		//decrease after death for game activation
		public float healthToRageRatio = 0.1f;
		
		//rage boost
		public float rageBoost = 1.0f;
		
		//rage increase lessening per rage level for balancing
		public float ragePerLevelLesseningFactor = 0.2f;
	}

	/// <summary>
	/// Seconds since the last decay interval fired.
	/// </summary>
	private float decreaseRageTimer = 0;
	
	/// <summary>
	/// Example: factor 0.1, RageDecayStep 0.5 and RageDecayLevel 2 give 0.1 × 0.5 × 0.5 = 0.025, so
	/// the rate grows 2.5% per interval.
	/// </summary>
	private float decayIncrease = 0;

	//leader movement
	public MovementGroup movement;
	[System.Serializable]
	public class MovementGroup{
		public float playerSpeed = 0.01f;
		
		/// <summary>
		/// Vertical steering speed before upgrades; MoveToClick compounds AgilityStep onto it once
		/// per AgilityLevel.
		/// </summary>
		public float baseAgility = 100;
		
		/// <summary>
		/// Vertical bounds of the lane; MoveHorizontal clamps the mob's y into them.
		/// </summary>
		public float laneMinY = -1.5f, laneMaxY = 0.1f;
	}
	
	
	//touch
	private bool acceptTouch = true;
	
	
	
	private bool initialMousePosSet = false;
	private Vector3 initialMousePos;
	/// <summary>
	/// Subtracted from the touch's world y, so the target sits below the finger.
	/// </summary>
	public float touchOffset = 0.5f;
	
	
	
	
	
	//rage
	private float endOfPortalX;
	/// <summary>
	/// False while the camera is held at the end tile; set again once the mob has passed the portal
	/// and the camera has caught up.
	/// </summary>
	private bool followingPlayer = true; 
	/// <summary>
	/// Set by RageBoost; raises AddToRage's upper bound from maxRage to maxRage plus rageBoost.
	/// </summary>
	private bool boost = false;
	float maxRage;
	/// <summary>
	/// True from the mob reaching the end tile's middle until it passes the tile's right edge;
	/// DecreaseRage does nothing meanwhile.
	/// </summary>
	bool withinGate;
	/// <summary>
	/// Holds the mob still while the camera races ahead to catch up after the portal.
	/// </summary>
	bool mobNotMoving;
	bool playedFinalAnimation = false;
	
	
	/// <summary>
	/// While set, HandleInput skips steering; it is cleared on the first unpaused input pass, after
	/// that pass's steering was skipped.
	/// </summary>
	private bool comingFromPause = false;
	public bool ComingFromPause
	{
		get{ return comingFromPause; }
		set{ comingFromPause = value; }
	}
	
	
	//swipe
	Vector3 targetPos;
	
	
	/// <summary>
	/// Leaves playerMob null unless exactly one PlayerMob exists.
	/// </summary>
	void Awake () {
		PlayerMob[] objects = FindObjectsOfType(typeof(PlayerMob)) as PlayerMob[];
		
		if(objects.Length == 1)
		{
			playerMob = objects[0];
		}
	}
	
	
	void Start () {
		
		// Measured before the mob is pushed back, so the offset describes the mob's resting place.
		introOffset =  Camera.main.transform.position.x - playerMob.transform.position.x;
		// Targeting the current position keeps MoveToClick from steering before any touch.
		targetPos = playerMob.transform.position;
		
		// Puts the mob 3 units behind its resting place; the letMobComeIn branch of MoveMob walks
		// it back.
		playerMob.transform.Translate(-3.0f, 0.0f, 0);
		
		rage.decayIncreaseFactor = Mathf.Clamp01(rage.decayIncreaseFactor);
		decayIncrease = rage.decayIncreaseFactor;
		for(int i = 0; i < PersistentDataManager.Instance.RageDecayLevel; i++){
			decayIncrease *= (1.0f - GameManager.Instance.RageDecayStep);
		}
		
		// Cached once; AddToRage and RageBoost use this copy.
		maxRage = RageBar.Instance.GetMaxRage();
			
		
	}
	
	
	void Update () {
		if(GameManager.Instance.Running || letLeaderMove || letFollowersMove){
			MoveCam();
			MoveMob();
		}
		
		if(GameManager.Instance.Running)
		{
			// Once per interval: rage decays only while the god bar is empty, the god bar loses
			// rate times interval unless god mode is on, and the rate then compounds.
			if( decreaseRageTimer > rage.decreaseAfter )
			{
				if( GodBar.Instance.BarVal == 0 )
				{
					DecreaseRage();
				}
				
				if(!playerMob.GodMode){
					// With the defaults 0.2 and 20, the god bar loses 4 per interval.
					float decrease = rage.decreasePercentagePerSecond * rage.decreaseAfter;
					GodBar.Instance.Decrease( decrease );
				}
				
				decreaseRageTimer = 0;
				// The decay rate compounds each interval, so a long run loses rage faster and
				// faster; the RageDecay upgrade slows the growth.
				rage.decreasePercentagePerSecond *= (1.0f + decayIncrease);
			}
			
			decreaseRageTimer += Time.deltaTime;
			
			
			HandleInput();
		}
	}
	
	
	/// <summary>
	/// The mob must pass this point, 30% of the end tile's width beyond EndTileX, before MoveCam
	/// scrolls again.
	/// </summary>
	public void CalcEndPortalX(){
		endOfPortalX = ThemeManager.Instance.CurrentTheme.EndTileX + (ThemeManager.Instance.CurrentTheme.GetEndTileSizeX() * 0.3f);
	}
	
	
	void MoveCam () {
		
		
		
		// Once the camera is within 80% of the end tile's width of EndTileX, it stops and the mob
		// runs ahead alone.
		if(ThemeManager.Instance.CurrentTheme.EndTileSpawned && followingPlayer){
			if(Camera.main.transform.position.x >= ThemeManager.Instance.CurrentTheme.EndTileX - (ThemeManager.Instance.CurrentTheme.GetEndTileSizeX() * 0.8f) )
			{
				followingPlayer = false;
				scrollCamera = false;
				
				CalcEndPortalX();
			}
		}
		
		
		if(scrollCamera	 && followingPlayer)
		{
		//intro code
			if( Camera.main.transform.position.x != playerMob.transform.position.x + introOffset)
			{
				// The snap waits until the intro and ending animations are over, so the camera
				// does not jump while the mob eases in.
				if(!letMobComeIn && !letFollowersMove && !letLeaderMove){
					Vector3 temp = Camera.main.transform.position;
					temp.x = playerMob.transform.position.x + introOffset;
					Camera.main.transform.position = temp;
				}
				
			}
			
		//scroll camera contiuously if still running
			
			float translate = rage.current * Time.deltaTime;
			// The distance scrolled is added to the run's Distance, which LevelEnded later offers
			// as the highscore.
			Camera.main.transform.Translate( new Vector3(translate, 0, 0 ) );
			
			PersistentDataManager.Instance.Distance += translate;
			}
		else if(playerMob != null)
		{
			
			//if player mob remains behind the portal still scrollCamera is false
			if( playerMob.transform.position.x > endOfPortalX ){
				// The camera catches up at four times rage speed while mobNotMoving holds the mob;
				// on reaching the offset it snaps exactly and following resumes.
				Camera.main.transform.Translate( new Vector3(rage.current * Time.deltaTime * 4, 0, 0 ) );
				scrollCamera = true;
				mobNotMoving = true;
				
				if( Camera.main.transform.position.x >= (playerMob.transform.position.x + introOffset)){
					
					Vector3 temp = Camera.main.transform.position;
					temp.x = playerMob.transform.position.x + introOffset;
					Camera.main.transform.position = temp;
					
					followingPlayer = true;
					mobNotMoving = false;
				}
			}
			
		}
		
		
		
		
		
	
		if(playerMob != null )
		{
			
			
			// The gate is entered once, at the end tile's middle while the camera is stopped: rage
			// below the theme's MinRageToComplete ends the run unless the cheat is on, otherwise
			// the gate is bashed and any staged boss unlocked.
			if(ThemeManager.Instance.CurrentTheme.EndTileSpawned && !scrollCamera && !withinGate){
				if(MovementManager.Instance.PlayerMob.transform.position.x >= ThemeManager.Instance.CurrentTheme.EndTileX - ( ThemeManager.Instance.CurrentTheme.GetEndTileSizeX() / 2 ) ){
					
					withinGate = true;
				
					if( MovementManager.Instance.Rage < ThemeManager.Instance.CurrentTheme.MinRageToComplete && !Cheats.Instance.BashEveryGate)
					{
						
						// Clears any staged boss, so a later BossUnlocked call unlocks nothing.
						PersistentDataManager.Instance.PrepareBossUnlock(string.Empty);
						GameManager.Instance.GameOver(GameManager.GameOverType.NotEnoughRage);
					}
					else{
						
						
						ThemeManager.Instance.CurrentTheme.BashGate();
						
						PersistentDataManager.Instance.BossUnlocked();
						
						
					}
					
					// Returning skips the gate-exit check on the frame the gate is entered.
					return;
				}
				
			}
			
			if( withinGate ){
				// Passing the tile's right edge ends the gate state and lets rage decay again.
				if(MovementManager.Instance.PlayerMob.transform.position.x >= ThemeManager.Instance.CurrentTheme.EndTileX + ( ThemeManager.Instance.CurrentTheme.GetEndTileSizeX() / 2 ) ){
					withinGate = false;
					
					ThemeManager.Instance.CurrentTheme.ExitGate();
				}
				
			}
			
		
		}
	}
	
	
	
	/// <summary>
	/// Closes a gate still in progress through ExitGate on the current theme; otherwise does
	/// nothing.
	/// </summary>
	public void ChangeTheme()
	{
		if( withinGate ){
			withinGate = false;
			
			ThemeManager.Instance.CurrentTheme.ExitGate();
		}
	}
	
	
	void MoveMob () {
		if(playerMob != null)
		{
			// Leader x before moving, so this frame's distance can be reported to QuestManager.
			float oldLeaderPos = leader.transform.position.x;
			if( letMobComeIn )
			{
				
				
				float dist = Camera.main.transform.position.x - playerMob.transform.position.x;
				
				// Speed scales with the remaining gap: rage 2 and a gap of 3 give 2 × 3 × 0.6 =
				// 3.6 units per second, slowing as the gap closes.
				playerMob.transform.Translate( new Vector3(rage.current * Time.deltaTime * dist * 0.6f, 0, 0 ) );
				
				// Within 0.1 of the resting offset the mob is snapped exactly there and normal
				// running starts.
				if(dist - introOffset < 0.1f)
				{
					letMobComeIn = false;
	
					Vector3 temp = playerMob.transform.position;
					temp.x = Camera.main.transform.position.x - introOffset;
					playerMob.transform.position = temp;
				}
			}
			else{
				
				
				
				// The mob runs at rage speed except during the followers' ending or while waiting
				// for the camera.
				if( !letFollowersMove && !mobNotMoving )
				{
					playerMob.transform.Translate( new Vector3(rage.current * Time.deltaTime, 0, 0 ) );
				}
				if(letLeaderMove)
				{
					followers.transform.Translate( new Vector3(-rage.current * Time.deltaTime, 0, 0 ) );
					
					if(rage.current > 0)
					{
						// Drains 0.03 per frame rather than scaled by deltaTime, and may overshoot
						// below zero.
						rage.current -= 0.03f;
					}
					
					
					// Clamps the overshoot to zero and plays the stop animation once; touch input
					// stays off afterwards.
					if(!playedFinalAnimation && rage.current <= 0){
						rage.current = 0;
						playedFinalAnimation = true;
						acceptTouch = false;
						
						foreach(Animation an in leader.GetComponentsInChildren<Animation>()){
							an.Stop();
						}
						
						leader.animation.Play("LeaderNoRage");
					}
				}
				else if(letFollowersMove)
				{
					followers.transform.Translate( new Vector3(rage.current * Time.deltaTime, 0, 0 ) );
					
					if(!playedFinalAnimation){
						playedFinalAnimation = true;
						acceptTouch = false;
						
						foreach(Animation an in leader.GetComponentsInChildren<Animation>()){
							an.Stop();
						}
						
						leader.animation.Play("LeaderNoGateBash");
					}
					
					
				}
			}
			
			QuestManager.Instance.GotDistance(leader.transform.position.x - oldLeaderPos);
		}	
	}
	
	
	/// <summary>
	/// The screen is split at the camera's x: the first touch left of it steers the mob, and the
	/// first touch right of it that has just begun toggles the stance.
	/// </summary>
	void HandleInput()
	{
		//movement
		if( playerMob != null ){
			if( !HandleKeyboard() ){
				
				
				
				
				
				if(!PauseMenu.Instance.GamePaused && acceptTouch && !comingFromPause)
				{
					
					int touchNoNeeded = -1;
					for(int i = 0; i < Input.touches.Length; i++){
						
						if(Camera.main.ScreenToWorldPoint( Input.touches[i].position ).x < Camera.main.transform.position.x){
							touchNoNeeded = i;
							break;
						}
					}
					
					//can't use the Input.touchCount approach since touches needed
					//could be at some other array position
					if( touchNoNeeded != -1)
					{
						
						// Only Began and Moved update the target; a stationary touch keeps the
						// last one.
						if(Input.touches[touchNoNeeded].phase == TouchPhase.Began ||
						   Input.touches[touchNoNeeded].phase == TouchPhase.Moved)
						{
							//calculate new position and move
							targetPos = Camera.main.ScreenToWorldPoint( Input.touches[touchNoNeeded].position );
							targetPos.y -= touchOffset;
						}
					}
					
					// Runs every pass even with no touch, so the mob keeps heading to the last
					// target.
					MoveToClick();
				}
				
				
				
				
				if(!PauseMenu.Instance.GamePaused && acceptTouch)
				{
					int touchNoNeeded = -1;
					for(int i = 0; i < Input.touches.Length; i++){
						
						if(Camera.main.ScreenToWorldPoint( Input.touches[i].position ).x > Camera.main.transform.position.x){
							touchNoNeeded = i;
							break;
						}
					}
					if(touchNoNeeded != -1){
						if( Input.touches[touchNoNeeded].phase == TouchPhase.Began){
							(MovementManager.Instance.PlayerMob as PlayerMob).ChangeStance();
						}
					}
				}
				
				
				//handle comingFromPause
				
				
				if(!PauseMenu.Instance.GamePaused && comingFromPause){
					comingFromPause = false;
					
				}
				
				
			}
			
		}
		
		//targetPos in MoveToClick()
	}
	
	bool HandleKeyboard(){
		bool movedWithKeyboard = false;
		return movedWithKeyboard;
	}
	
	/// <summary>
	/// Agility compounds per level: base 100, AgilityStep 0.1 and level 2 give 100, 110, 121.
	/// </summary>
	void MoveToClick()
	{

		if(targetPos.y != playerMob.transform.position.y)
		{
			float agility = movement.baseAgility;
			for( int i = 0; i < PersistentDataManager.Instance.AgilityLevel; i++ ) {
				agility += agility * GameManager.Instance.AgilityStep;
			}
			
			
			// If this frame's step passes the target, the mob is set onto it instead of stepping
			// beyond.
			if( targetPos.y < playerMob.transform.position.y ){
				
				MoveHorizontal( playerMob.transform, -agility );
				if( targetPos.y > playerMob.transform.position.y ){
					ClampToTargetPos();
				}
			}
			else{
				
				MoveHorizontal( playerMob.transform, agility );
				if( targetPos.y < playerMob.transform.position.y ){
					ClampToTargetPos();
				}
			}

		}
		
	}
	
	void ClampToTargetPos()
	{
		Vector3 setter = playerMob.transform.position;
		setter.y = targetPos.y;
		playerMob.transform.position = setter;
	}
	
	/// <summary>
	/// Moves along y by delta times playerSpeed per second, then clamps y between MinDepth and
	/// MaxDepth.
	/// </summary>
	void MoveHorizontal( Transform obj, float delta )
	{
		obj.Translate( new Vector3( 0.0f, delta * movement.playerSpeed * Time.deltaTime, 0.0f ) );
		
		Vector3 pos = obj.position;
		if( pos.y < MinDepth ){
			pos.y = MinDepth;
		}
		if( pos.y > MaxDepth ){
			pos.y = MaxDepth;
		}

		obj.position = pos;
	}

	public float MaxDepth{
		get{ return movement.laneMaxY;	}
	}
	
	public float MinDepth{
		get{ return movement.laneMinY;	}
	}
	
	

	/// <summary>
	/// Removes one interval's share of the current level's span, e.g. span 1, rate 0.2, interval 20
	/// gives 4; AddToRage stops at rage.min, and reaching it ends the game.
	/// </summary>
	public void DecreaseRage()
	{
		if(!playerMob.GodMode && !Cheats.Instance.NoRageDecay && !withinGate)
		{
			float span = RageBar.Instance.RageLevelSpan( RageBar.Instance.RageLevel );
			float decrease = span * rage.decreasePercentagePerSecond * rage.decreaseAfter;
			AddToRage( -decrease );

			if( Rage <= rage.min )
			{
				GameManager.Instance.GameOver( GameManager.GameOverType.RageReachedZero );
			}
		}
	}

	
	/// <summary>
	/// Gain is damage times ratio, taken as a fraction of the level-0 span, rescaled to the current
	/// span, then cut once per level: ratio 0.1 and damage 50 give 5; span 10 gives 0.5; a level-2
	/// span of 20 gives 10; two 20% cuts give 8 then 6.4.
	/// </summary>
	public void IncreaseRage(int inflictedDamage)
	{
		//check if higher level dmg + rageRatioLevel higher ratio
		float ratio = rage.healthToRageRatio + GameManager.Instance.RageRatioStep * PersistentDataManager.Instance.RageRatioLevel;
		
		float gain = ratio * inflictedDamage;
		
		
		
		float percentage = gain / RageBar.Instance.RageLevelSpan(0);
		float levelSpan = RageBar.Instance.RageLevelSpan( RageBar.Instance.RageLevel );
		
		//higher level = lower increase
		float increase = percentage * levelSpan;
		float test = increase;
		for(int i = 0; i < RageBar.Instance.RageLevel; i++){
			test -= test * rage.ragePerLevelLesseningFactor;
		}
		// Keeps the result in 0..increase, so a lessening factor above 1 cannot turn the gain into
		// a loss.
		test = Mathf.Clamp(test, 0, increase);
		
		AddToRage (test);
	}
	
	
	/// <summary>
	/// Clamps rage to rage.min below and to maxRage, or maxRage plus rageBoost while boost is on,
	/// above.
	/// </summary>
	public void AddToRage( float r )
	{
		rage.current += r;
		if( rage.current < rage.min )
		{
			rage.current = rage.min;
		}
		
		
		if( !boost )
		{
			if(rage.current > maxRage)
			{
				rage.current = maxRage;
			}
		}
		else
		{
			if( rage.current > (maxRage + rage.rageBoost) )
			{
				rage.current = maxRage + rage.rageBoost;
			}
		}
		

	}
	
	
	/// <summary>
	/// With boost and god mode both on, rage jumps by rageBoost at once; in every other case,
	/// including turning boost off, rage is set to maxRage.
	/// </summary>
	public void RageBoost( bool state )
	{
		boost = state;
		if( boost && playerMob.GodMode)
		{
			rage.current += rage.rageBoost;
		}
		else
		{
			rage.current = maxRage;
		}
	}
	

	/// <summary>
	/// Values outside min..GetMaxRage are ignored, not clamped; the upper bound is read from
	/// RageBar each time rather than the cached maxRage.
	/// </summary>
	public float Rage
	{
		get{ return rage.current; }
		set{ 
			if( value >= rage.min && value <= RageBar.Instance.GetMaxRage() )
			{
				rage.current = value;			
			}
		}
	}

	public Mob PlayerMob{
		get{ return playerMob; }
	}
	
	public float MaxRage{
		get{ return maxRage; }
	}
	
	public float MinRage{
		get{ return rage.min; }
	}
	
	
	public float TimeToStanceReset{
		get{ return timeToStanceReset; }
	}
	
	public bool AcceptTouch{
		get{ return acceptTouch; }
		set{ acceptTouch = value; }
	}
	
	/// <summary>
	/// Makes the current position the target, so MoveToClick stops steering.
	/// </summary>
	public void ResetTargetPos()
	{
		if( playerMob != null ){
			targetPos = playerMob.transform.position;
		}
	}

	public float HealthToRageRatio{
		get{ return rage.healthToRageRatio; }
	}
	
	public float RagePerLevelLesseningFactor{
		get{ return rage.ragePerLevelLesseningFactor; }
	}
}
