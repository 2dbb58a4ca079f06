/*
 * Drives a touch-operated main menu as a string state machine. Awake seeds unlock flags in
 * PlayerPrefs, caches child GUI elements, localizes texts and starts the fade-in splash. Update
 * reads touches every frame and dispatches on state, moving from title to episodes, then to levels
 * or levels_city, then to load; updates and wait_biling are modal screens entered after a scene
 * load and from the locked city offer. state and nextstate are shared so BilingResult can return
 * to the screen that opened the offer. When a list opens, each level tile is renamed to its scene
 * name or "lock", and LoadLevel fades to black before loading that name.
 */
using UnityEngine;
using System.Collections;

public class mainmenu : MonoBehaviour {
	
	GUITexture black_splash;
	
	GUITexture play_button;
	GUIText play_button_text;
	
	GameObject episodes_root;
	GUITexture bridge_episode_button;
	GUITexture city_episode_button;
	
	GUITexture city_episode_lock; 
	
	Transform levels_root;
	/// <summary>
	/// Bridge level tiles, filled in Awake from children levels/1 through levels/14, so that many
	/// children must exist under levels.
	/// </summary>
	GUITexture  [] levels=new GUITexture[14];
	Transform levels_city_root;
	/// <summary>
	/// City level tiles, filled from levels_city/1 through levels_city/12; Awake also uses this
	/// length to decide how many city level keys the editor unlocks.
	/// </summary>
	public GUITexture  [] levels_city=new GUITexture[12];
	/// <summary>
	/// Mirrors PlayerPrefs key City and gates the city episode button; it is set either in Awake or
	/// by a successful BilingResult.
	/// </summary>
	bool unlock_city;
	
	
	GameObject update_window;
	GUIText update_window_text;
	GUITexture updates_ok_button;
	
	GUITexture red_button;
	GUITexture blue_button;
	GUITexture white_blue_button;
	
	GUITexture green_button;
	GUITexture white_green_button;
	
	GUITexture yelow_button;
	GUITexture purple_button;
	GUITexture black_button;
	
	
	GameObject car;
	
	GameObject biling;
	
	public GameObject ligting;
	public GameObject rocks;
	/// <summary>
	/// Cleared on the first tap in the rocks zone and not set back anywhere in this class, so the
	/// rocks trigger once per menu instance.
	/// </summary>
	bool can_rocks=true;
	
	/// <summary>
	/// Current screen: title, episodes, levels, levels_city, updates, wait_biling or load. Update
	/// has branches only for the first five, so touches are ignored while waiting for billing or
	/// loading.
	/// </summary>
	string state="title";
	string level_for_load;
	/// <summary>
	/// Screen to return to after the purchase offer closes; each Open method and OnLevelWasLoaded
	/// keep it equal to state, and only the locked city path lets the two differ.
	/// </summary>
	string nextstate="title";
	
	public AudioClip rocks_sound;
	public AudioClip button_sound;
	
	AudioSource aud;
	GameObject analitics;
	
	public virtual void  Awake (){
		
		aud = GetComponent<AudioSource>();
		
		// In the editor the city episode is unlocked along with keys level_city101 to
		// level_city112, since i runs 0 to 11 and the key uses i+101.
		if(Application.isEditor )
		{
			PlayerPrefs.SetInt(("City"),1);
			for(int i=0;i<levels_city.Length;i++)
			PlayerPrefs.SetInt(("level_city"+((i+101).ToString())),1);
		}
		// level0 and level_city100 are forced to 1 on every start, so the first tile of each
		// episode is always open when OpenLevelsBrige or OpenLevelsCity reads them.
		PlayerPrefs.SetInt(("level0"),1);
		PlayerPrefs.SetInt(("level_city100"),1);
		
		
		black_splash = transform.Find("black_splash").GetComponent<GUITexture>();
		
		play_button = transform.Find("play_button").GetComponent<GUITexture>();
		play_button_text= play_button.transform.Find("text").GetComponent<GUIText>();
		
		episodes_root=transform.Find("episodes").gameObject;
		bridge_episode_button=episodes_root.transform.Find("episod_bridge").GetComponent<GUITexture>();
		city_episode_button=episodes_root.transform.Find("episod_city").GetComponent<GUITexture>();
		
		city_episode_lock= episodes_root.transform.Find("episod_city/lock").GetComponent<GUITexture>();
		
		
		levels_root=transform.Find(("levels"));
		levels_city_root=transform.Find(("levels_city"));
		
		
		update_window=transform.Find("updates").gameObject;
		update_window_text=update_window.transform.Find(("text")).GetComponent<GUIText>();
		updates_ok_button=update_window.transform.Find(("ok")).GetComponent<GUITexture>();
		
		red_button=transform.Find("color_button_red").GetComponent<GUITexture>();
		blue_button=transform.Find("color_button_blue").GetComponent<GUITexture>();
		white_blue_button=transform.Find("color_button_blue_white").GetComponent<GUITexture>();
		
		
		green_button=transform.Find("color_button_green").GetComponent<GUITexture>();
		white_green_button=transform.Find("color_button_green_white").GetComponent<GUITexture>();
		
		
		yelow_button=transform.Find("color_button_yelow").GetComponent<GUITexture>();
		purple_button=transform.Find("color_button_purple").GetComponent<GUITexture>();
		black_button=transform.Find("color_button_black").GetComponent<GUITexture>();
		
		
		car=GameObject.FindGameObjectWithTag("Player");
		print("find car ixvitor") ;
		
		analitics=GameObject.FindGameObjectWithTag("analit");
		print("find analitics ixvitor");
		
		
		
		// Any value other than 1 leaves the lock visible and unlock_city false.
		if (PlayerPrefs.GetInt(("City"))==1) {
			unlock_city=true;
			city_episode_lock.gameObject.SetActive(false);
		}
		
		for (int i=1; i<=levels.Length; i++)
			levels[i-1]= transform.Find("levels/"+i.ToString()).GetComponent<GUITexture>();
		for (int i=1; i<=levels_city.Length; i++)
			levels_city[i-1] =transform.Find("levels_city/"+i.ToString()).GetComponent<GUITexture>();
				
		
		
		biling=GameObject.FindGameObjectWithTag("Biling");
		
		
		// English texts are set first and then replaced by the block matching the system language;
		// any other language keeps English.
		play_button_text.text="Play";
		update_window_text.text="Watch for updates."+System.Environment.NewLine+"More levels coming soon.";
		if (Application.systemLanguage == SystemLanguage.Russian) {
			play_button_text.text="Играть";
			update_window_text.text="Следите за обновлениями."+System.Environment.NewLine+"Скоро будут новые уровни";
		}
		if (Application.systemLanguage == SystemLanguage.Italian) {
			play_button_text.text="Giocare";
			update_window_text.text="Seguite gli aggiornamenti."+System.Environment.NewLine+"Preso saranno disponibili"+
				System.Environment.NewLine+"nuovi livelli.";
		}
		if (Application.systemLanguage == SystemLanguage.French) {
			play_button_text.text="Jouer";
			update_window_text.text="Suivez les mises à jour."+System.Environment.NewLine+"De nouveaux niveaux "+
				System.Environment.NewLine+"sont à venir.";
		}
		if (Application.systemLanguage == SystemLanguage.Spanish) {
			play_button_text.text="Jugar";
			update_window_text.text="Mantente informado sobre "+
				System.Environment.NewLine+" las actualizaciones."+System.Environment.NewLine+"Pronto habrá nuevos niveles.";
		}
		if (Application.systemLanguage == SystemLanguage.German) {
			play_button_text.text="Spielen";
			update_window_text.text="Bleiben Sie über Updates "+
				System.Environment.NewLine+" auf dem Laufenden."+System.Environment.NewLine+"Bald kommen weitere Level hinzu.";
		}
		if (Application.systemLanguage == SystemLanguage.Chinese) {
			play_button_text.text="玩游戏";
			update_window_text.text="注意更新。"+System.Environment.NewLine+"新关卡马上要出现了。";
		}
		if (Application.systemLanguage == SystemLanguage.Portuguese) {
			play_button_text.text="Jogar";
			update_window_text.text="Fique de olho em atualizações."+System.Environment.NewLine+"Mais níveis em breve.";
		}
		
		// The fade-in runs as a coroutine, so Update already handles title touches while it plays.
		StartCoroutine("StartSplash");
		
		
		print("ixvitor coroutine start") ;
	}
	
	public virtual void  Update (){
		
	    {Touch[] list= Input.touches;
	    // Walks touches from last to first: the post-decrement test yields Length-1 down to 0, and
	    // zero touches gives no iterations.
	    for (int i = list.Length;i--!=0;){
			Touch touch=list[i];
			
			// On the title screen, play opens episodes. Each colour button recolours the car via
			// ChangeColorMenu and saves the same RGB under ColorR, ColorG and ColorB so the choice
			// persists.
			if (state=="title"){
			if (play_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				play_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
				OpenEpisodes();
			}
			
			if (red_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (1,0,0),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),1);
				PlayerPrefs.SetFloat(("ColorG"),0);
				PlayerPrefs.SetFloat(("ColorB"),0);
			}
			if (blue_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (0,0,1),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),0);
				PlayerPrefs.SetFloat(("ColorG"),0);
				PlayerPrefs.SetFloat(("ColorB"),1);
			}
			if (white_blue_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (0,1,1),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),0);
				PlayerPrefs.SetFloat(("ColorG"),1);
				PlayerPrefs.SetFloat(("ColorB"),1);
			}
			if (green_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				// Green uses half intensity: (0, 0.5, 0), stored with ColorG 0.5.
				car.SendMessage("ChangeColorMenu",new Color (0,0.5f,0),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),0);
				PlayerPrefs.SetFloat(("ColorG"),0.5f);
				PlayerPrefs.SetFloat(("ColorB"),0);
			}
			if (white_green_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (0.5f,1,0),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),0.5f);
				PlayerPrefs.SetFloat(("ColorG"),1);
				PlayerPrefs.SetFloat(("ColorB"),0);
			}
			if (yelow_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (1,1,0),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),1);
				PlayerPrefs.SetFloat(("ColorG"),1);
				PlayerPrefs.SetFloat(("ColorB"),0);
			}
			if (purple_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (1,0,1),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),1);
				PlayerPrefs.SetFloat(("ColorG"),0);
				PlayerPrefs.SetFloat(("ColorB"),1);
			}
			if (black_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				aud.PlayOneShot(button_sound);				
				car.SendMessage("ChangeColorMenu",new Color (0,0,0),SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat(("ColorR"),0);
				PlayerPrefs.SetFloat(("ColorG"),0);
				PlayerPrefs.SetFloat(("ColorB"),0);
			}
			print(touch.position.y);
			print(Screen.width / 3);
			// Touch coordinates start at the bottom-left, so this zone is the bottom quarter of
			// the screen on its right half; on 1920x1080 that is x ≥ 960 and y ≤ 270.
			if(touch.position.y<=Screen.height/4)
				if(touch.position.x>=Screen.width/2)
					if(touch.phase == TouchPhase.Began&can_rocks){
					can_rocks=false;
					aud.PlayOneShot(rocks_sound);				
					rocks.SetActive(true);
				}
			}
						
			
			
			
			// Bridge always opens. The city button opens its levels only when unlocked; otherwise
			// it logs the offer, saves the current state in nextstate and enters wait_biling until
			// BilingResult restores it.
			if (state=="episodes"){
			if (bridge_episode_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				bridge_episode_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
				city_episode_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
				OpenLevelsBrige();
			}
			if (city_episode_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
				if (unlock_city){
					bridge_episode_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
					city_episode_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
					OpenLevelsCity();
				} else	
				{
					analitics.SendMessage("SetCategory","Main Menu offer",SendMessageOptions.DontRequireReceiver);
					analitics.SendMessage("SendEventMy","offer bay premium",SendMessageOptions.DontRequireReceiver);
					
					
					nextstate=state;
					state="wait_biling";
					biling.SendMessage("OpenOffer",SendMessageOptions.DontRequireReceiver);
				}
			}
			}
			
			
			if (state=="levels"){
		  	  {GUITexture []list_level= levels;
		      for (int j = 0;j < list_level.Length;j++){
				
					GUITexture level= list_level[j];
					
					// Tiles named lock are skipped; other names were set by OpenLevelsBrige to the
					// scene number, so tile index 2 is named "3". Switching state to load means
					// later touches and frames no longer reach this branch.
					if (level.HitTest(touch.position)&&touch.phase == TouchPhase.Began&& level.name!="lock"){
						
						if (analitics!=null) {
							analitics.SendMessage("SetCategory","Main Menu load level",SendMessageOptions.DontRequireReceiver);
							analitics.SendMessage("SendEventMy","mainMenu load level "+level.ToString(),SendMessageOptions.DontRequireReceiver);
						}
						
						aud.PlayOneShot(button_sound);
						state="load";
						level_for_load=level.name;
						
						
						StartCoroutine(LoadLevel()); }
					
			}}}
			if (state=="levels_city"){
		  	  {GUITexture []list_level= levels_city;
		      for (int j = 0;j < list_level.Length;j++){
				
					
					
					GUITexture level= list_level[j];
					
					// Same flow as the bridge list, but city tile names start at 101, so
					// level_for_load is for example "101".
					if (level.HitTest(touch.position)&&touch.phase == TouchPhase.Began&& level.name!="lock"){
						
						if (analitics!=null) {
							analitics.SendMessage("SetCategory","Main Menu load level",SendMessageOptions.DontRequireReceiver);
							analitics.SendMessage("SendEventMy","mainMenu load level "+level.ToString(),SendMessageOptions.DontRequireReceiver);
						}
						
						aud.PlayOneShot(button_sound);
						state="load";
						level_for_load=level.name;
						
						
						StartCoroutine(LoadLevel()); }
					
			}}}
			// Shown after a scene load; ok hides the window and returns to title.
			if (state=="updates"){
				if (updates_ok_button.HitTest(touch.position)&&touch.phase == TouchPhase.Began){
					
					if (analitics!=null){
					analitics.SendMessage("SetCategory","Updates",SendMessageOptions.DontRequireReceiver);
					analitics.SendMessage("SendEventMy","ok Button",SendMessageOptions.DontRequireReceiver);
					}
					
					aud.PlayOneShot(button_sound);
					state="title";
					update_window.SetActive(false);
				}
			}
	    }}
	}
	
	public virtual void  SetState (){
		
		
		
	}
	
	/// <summary>
	/// Applies a purchase result: true sets Tuning, ADS and City to 1, unlocks the city episode and
	/// sends SetTuning to the car. Either way, state goes back to nextstate, the screen saved
	/// before wait_biling.
	/// </summary>
	public virtual void  BilingResult ( bool res  ){
		
		if (res) {
			PlayerPrefs.SetInt(("Tuning"),1);
			PlayerPrefs.SetInt(("ADS"),1);
			PlayerPrefs.SetInt(("City"),1);
			city_episode_lock.gameObject.SetActive(false);
			unlock_city=true;
			car.SendMessage("SetTuning",SendMessageOptions.DontRequireReceiver);
		}
		
		print("ixvitor state "+state);
		state=nextstate;
		print("ixvitor state "+state);
	}
	
	/// <summary>
	/// Unity calls this after a scene loads; it opens the updates window as the active screen, with
	/// nextstate matching so a later purchase result returns there.
	/// </summary>
	public virtual void  OnLevelWasLoaded (){
		
		update_window.SetActive(true);
		
		state="updates";
		nextstate=state;
		
	}
	
	/// <summary>
	/// Raises the splash alpha by 0.01 a hundred times with 0.01 s waits, so alpha climbs by 1.0
	/// over roughly a second or more (each wait lasts at least a frame), then loads the scene named
	/// level_for_load.
	/// </summary>
	public virtual IEnumerator  LoadLevel (){
		
		for (int i=0;i<100;i++){
		black_splash.color = new Color (black_splash.color.r,black_splash.color.g,black_splash.color.b,black_splash.color.a+0.01f);
		yield return new WaitForSeconds(0.01f);}
		
		Application.LoadLevel(level_for_load);
		
	}
	
	public virtual void  OpenEpisodes (){
		state="episodes";
		nextstate=state;
		episodes_root.SetActive(true);
	}
	
	public virtual void  OpenLevelsBrige (){
		// For tile i, key "level"+i equal to 1 shows its number and renames it to i+1, the scene
		// name; otherwise it shows the lock and is named lock, which Update ignores.
		for (int i=0; i<levels.Length; i++)
			if (PlayerPrefs.GetInt(("level"+i.ToString()))==1)
			{
				levels[i].transform.Find("num").gameObject.SetActive(true);
				levels[i].name=(i+1).ToString();
			}
			else
			{
				levels[i].transform.Find("lock").gameObject.SetActive(true);
				levels[i].name="lock";
			}
		state="levels";
		nextstate=state;
		
		levels_root.gameObject.SetActive(true);
	}
	
	
	
	
	public virtual void  OpenLevelsCity () {
		
		// Tile i reads key level_city(i+100) but is named i+101: i=0 reads level_city100, which
		// Awake always sets, and is named 101.
		for (int i=0; i< levels_city.Length; i++)
			if (PlayerPrefs.GetInt(("level_city"+(i+100).ToString()))==1)
			{
				levels_city[i].transform.Find("num").gameObject.SetActive(true);
				levels_city[i].name=(i+101).ToString();
			}
			else
			{
				levels_city[i].transform.Find("lock").gameObject.SetActive(true);
				levels_city[i].name="lock";
			}
		state="levels_city";
		nextstate=state;
		
		levels_city_root.gameObject.SetActive(true);
	}
	
	
	/// <summary>
	/// Lowers the splash alpha by 1.0 in 100 steps, then starts the endless lightning loop and
	/// animates the play button.
	/// </summary>
	public virtual IEnumerator  StartSplash (){
		print("ixvitor coroutine start") ;
		for (int i=0;i<100;i++){
		black_splash.color = new Color (black_splash.color.r,black_splash.color.g,black_splash.color.b,black_splash.color.a-0.01f);
		yield return new WaitForSeconds(0.01f);}
		
		StartCoroutine("lightsplash");
		
		play_button.gameObject.SendMessage("Anim",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Each cycle waits 3 s, then toggles ligting off, on, off, on at 0.1 s steps and leaves it
	/// active; the loop runs for the life of this object.
	/// </summary>
	public virtual IEnumerator  lightsplash (){
		while (true) {
			yield return new WaitForSeconds(3);
			ligting.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			ligting.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			ligting.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			ligting.SetActive(true);
		}
	}
	
	public virtual void  Main (){}
}
