/*
 * Runs one level's flow as a string state machine. State starts as "start_game", StartGame moves
 * it to "game", and then Finish moves it to "win" or Dead moves it to "dead". A button touch
 * starts LoadLevel, which sets "loading". Awake localizes the menu texts and starts a fade-in.
 * Update polls touches against the win or dead menu buttons, reports presses to an analytics
 * object through SendMessage, and picks the level to load. Finish also stores a completion flag in
 * PlayerPrefs and fills the win menu from the timer and the car's car_control.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class main_logic : MonoBehaviour
{
	public bool city;
	/// <summary>
	/// Update reacts only to "game", "win" and "dead", so touches on the menus are ignored while
	/// the state is "start_game" or "loading".
	/// </summary>
	private String state = "start_game";
	private GameObject car;
	private GameObject cam;
	/// <summary>
	/// Counts 1/60-second ticks from 0 to 59, not milliseconds; time_game_sec holds whole seconds.
	/// </summary>
	private float time_game_milisec;
	private float time_game_sec;
	private float time_game_min;
	/// <summary>
	/// Carries leftover frame time smaller than one tick over to the next Timer call.
	/// </summary>
	private float deltatime;
	private GameObject timer_gui;
	private GUIText timer_gui_text;
	private GameObject menu_win;
	private GUIText menu_win_time;
	private GUIText menu_win_demage;
	private GUIText manu_win_topspeed;
	private GUITexture menu_win_replay;
	private GUIText replay_text;
	private GUITexture menu_win_mainmenu;
	private GUIText mainmenu_text;
	private GUITexture menu_win_continue;
	private GUIText continue_text;
	private String level_time_text;
	private String car_damage_text;
	private String top_speed_text;
	private GameObject menu_dead;
	private GUITexture menu_dead_replay;
	private GUITexture menu_dead_mainmenu;
	private GUITexture replay_button;
	private bool can_replay_button;
	private int car_damage;
	private GUITexture black_splash;
	/// <summary>
	/// Build index of the scene to load. It is chosen by the pressed button before LoadLevel reads
	/// it.
	/// </summary>
	private int level_for_load;
	public AudioClip button_sound;
	private AudioSource aud;
	/// <summary>
	/// When set, LoadLevel loads index 1 whatever the button chose.
	/// </summary>
	public bool end_level;
	private GameObject analitics;
	/// <summary>
	/// When set, Continue asks the billing object to open an offer instead of loading. The load
	/// then waits for BilingResult.
	/// </summary>
	public bool offer;
	private GameObject billing;
	/// <summary>
	/// The child paths passed to Find must match the UI hierarchy under this object; a missing one
	/// leaves null, and the GetComponent call on it throws.
	/// </summary>
	public virtual void Awake(){
		aud = GetComponent<AudioSource>();
		car = GameObject.FindGameObjectWithTag("Player");
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		analitics = GameObject.FindGameObjectWithTag("analit");
		menu_win = transform.Find("menu_win").gameObject;
		menu_win_time = menu_win.transform.Find("menu_win_time/text").GetComponent<GUIText>();
		menu_win_demage = menu_win.transform.Find("menu_win_demage/text").GetComponent<GUIText>();
		manu_win_topspeed = menu_win.transform.Find("menu_win_topspeed/text").GetComponent<GUIText>();
		menu_win_replay = menu_win.transform.Find("menu_win_replay").GetComponent<GUITexture>();
		replay_text = menu_win_replay.transform.Find("text").GetComponent<GUIText>();
		menu_win_mainmenu = menu_win.transform.Find("menu_win_menu").GetComponent<GUITexture>();
		mainmenu_text = menu_win_mainmenu.transform.Find("text").GetComponent<GUIText>();
		menu_win_continue = menu_win.transform.Find("menu_win_continue").GetComponent<GUITexture>();
		continue_text = menu_win_continue.transform.Find("text").GetComponent<GUIText>();
		menu_dead = transform.Find("menu_dead").gameObject;
		menu_dead_replay = menu_dead.transform.Find("menu_dead_replay").GetComponent<GUITexture>();
		menu_dead_mainmenu = menu_dead.transform.Find("menu_dead_menu").GetComponent<GUITexture>();
		replay_button = transform.Find("replay_button").GetComponent<GUITexture>();
		black_splash = transform.Find("black_splash").GetComponent<GUITexture>();
		timer_gui = transform.Find("timer").gameObject;
		timer_gui_text = timer_gui.transform.Find("text").GetComponent<GUIText>();
		replay_text.text = "Replay";
		mainmenu_text.text = "Main Menu";
		continue_text.text = "Continue";
		level_time_text = "Level Time";
		car_damage_text = "Damage";
		top_speed_text = "Top Speed";
		// Only one language block can match. Any language not listed keeps the English texts set
		// above.
		if(Application.systemLanguage == SystemLanguage.Russian) {
	            replay_text.text = "Переиграть";
	            mainmenu_text.text = "Главное меню";
	            continue_text.text = "Далее";
	            level_time_text = "Время заезда";
	            car_damage_text = "Повреждение";
	            top_speed_text = "Скорость";
	}
		if(Application.systemLanguage == SystemLanguage.Italian) {
	            replay_text.text = "Вi nuovo";
	            mainmenu_text.text = "Menu principale";
	            continue_text.text = "Ulteriormente";
	            level_time_text = "Tempo";
	            car_damage_text = "Danno";
	            top_speed_text = "Velocità";
	}
		if(Application.systemLanguage == SystemLanguage.French) {
	            replay_text.text = "Rejouer";
	            mainmenu_text.text = "Menu principal";
	            continue_text.text = "Plus loin";
	            level_time_text = "Temps";
	            car_damage_text = "Dommage";
	            top_speed_text = "Vitesse";
	}
		if(Application.systemLanguage == SystemLanguage.Spanish) {
	            replay_text.text = "Repetición";
	            mainmenu_text.text = "Menú principal";
	            continue_text.text = "Continuar";
	            level_time_text = "Tiempo";
	            car_damage_text = "Daño";
	            top_speed_text = "Velocidad";
	}
		if(Application.systemLanguage == SystemLanguage.German) {
	            replay_text.text = "Wiederholung";
	            mainmenu_text.text = "Hauptmenüsl";
	            continue_text.text = "Weiter";
	            level_time_text = "Zeit";
	            car_damage_text = "Schaden";
	            top_speed_text = "Geschwindigkeit";
	}
		if(Application.systemLanguage == SystemLanguage.Chinese) {
	            replay_text.text = "重播";
	            mainmenu_text.text = "主菜单";
	            continue_text.text = "进一步";
	            level_time_text = "时间";
	            car_damage_text = "破坏";
	            top_speed_text = "速度";
	}
		if(Application.systemLanguage == SystemLanguage.Portuguese) {
	            replay_text.text = "Repetição";
	            mainmenu_text.text = "Menu principal";
	            continue_text.text = "ainda mais";
	            level_time_text = "Tempo";
	            car_damage_text = "Dano";
	            top_speed_text = "Velocidade";
	}
		billing = GameObject.FindGameObjectWithTag("Biling");
		// Fades the black splash out over the start of the scene.
		StartCoroutine("StartFade");
	}
	public virtual void Update(){
		// For each touch that begins on a button, this logs to analytics if that object exists,
		// plays the click and sets level_for_load. StartCoroutine runs LoadLevel up to its first
		// yield at once, so the state is already "loading" on the next frame and the menu stops
		// responding.
		if(state == "win") {
		        int i = 0;
		        Touch[] touches = Input.touches;
		        for(int n = touches.Length; i < n; i += 1) {
		       Touch touch = touches[i];
		       if(menu_win_replay.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            if(analitics != null) {
		                analitics.SendMessage("SetCategory", "Win", SendMessageOptions.DontRequireReceiver);
		                analitics.SendMessage("SendEventMy", Application.loadedLevelName + " Replay Button", SendMessageOptions.DontRequireReceiver);
		            }
		            aud.PlayOneShot(button_sound);
		            level_for_load = Application.loadedLevel;
		            StartCoroutine("LoadLevel");
		       }
		       if(menu_win_mainmenu.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            if(analitics != null) {
		                analitics.SendMessage("SetCategory", "Win", SendMessageOptions.DontRequireReceiver);
		                analitics.SendMessage("SendEventMy", Application.loadedLevelName + " Main Menu Button", SendMessageOptions.DontRequireReceiver);
		            }
		            aud.PlayOneShot(button_sound);
		            // Main Menu from the win menu loads build index 0.
		            level_for_load = 0;
		            StartCoroutine("LoadLevel");
		       }
		       if(menu_win_continue.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            if(analitics != null) {
		                analitics.SendMessage("SetCategory", "Win", SendMessageOptions.DontRequireReceiver);
		                analitics.SendMessage("SendEventMy", Application.loadedLevelName + " Continue Button", SendMessageOptions.DontRequireReceiver);
		            }
		            aud.PlayOneShot(button_sound);
		            // Continue loads the next build index, e.g. 4 from level 3.
		            level_for_load = Application.loadedLevel + 1;
		            if(!( offer )) {
		                StartCoroutine("LoadLevel");
		            }
		            else {
		                billing.SendMessage("OpenOffer", SendMessageOptions.DontRequireReceiver);
		            }
		       }
		        }
		}
		// The extra replay button works in any state once ReplayButton has shown it. It reloads
		// the current scene at once, with no fade.
		if(can_replay_button) {
		        int i = 0;
		        Touch[] touches = Input.touches;
		        for(int n = touches.Length; i < n; i += 1) {
		       Touch touch = touches[i];
		       if(replay_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            Application.LoadLevel(Application.loadedLevel);
		       }
		        }
		}
		if(state == "game") {
		        Timer();
		        // Shows seconds and ticks joined by a dot, e.g. 3 seconds and 45 ticks read "3.45"
		        // and 3 seconds and 5 ticks read "3.5".
		        timer_gui_text.text = time_game_sec + "." + time_game_milisec;
		}
		if(state == "dead") {
		        int i = 0;
		        Touch[] touches = Input.touches;
		        for(int n = touches.Length; i < n; i += 1) {
		       Touch touch = touches[i];
		       if(menu_dead_mainmenu.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            if(analitics != null) {
		                analitics.SendMessage("SetCategory", "dead", SendMessageOptions.DontRequireReceiver);
		                analitics.SendMessage("SendEventMy", Application.loadedLevelName + " Main Menu Button", SendMessageOptions.DontRequireReceiver);
		            }
		            aud.PlayOneShot(button_sound);
		            // Main Menu from the dead menu loads build index 1.
		            level_for_load = 1;
		            StartCoroutine("LoadLevel");
		       }
		       if(menu_dead_replay.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
		            if(analitics != null) {
		                analitics.SendMessage("SetCategory", "dead", SendMessageOptions.DontRequireReceiver);
		                analitics.SendMessage("SendEventMy", Application.loadedLevelName + " Replay Button", SendMessageOptions.DontRequireReceiver);
		            }
		            aud.PlayOneShot(button_sound);
		            level_for_load = Application.loadedLevel;
		            StartCoroutine("LoadLevel");
		       }
		        }
		}
	}
	/// <summary>
	/// Called back by the billing object. It loads only while the state is "win", using the index
	/// Continue already set.
	/// </summary>
	public virtual void BilingResult(){
		if(state == "win") {
		        StartCoroutine("LoadLevel");
		}
	}
	public virtual void ReplayButton(){
		can_replay_button = true;
		replay_button.gameObject.SetActive(true);
	}
	/// <summary>
	/// Alpha runs from 1.00 down to 0.02 in 99 steps, each waiting at least 0.01 s and at least one
	/// frame. The splash is left at alpha 0.02.
	/// </summary>
	public virtual IEnumerator StartFade(){
		float i = 100;
		while(i > 1) {
	            float a = i / 100;
	            Color b = black_splash.color;
	            b.a = a;
	            black_splash.color = b;
	            yield return new WaitForSeconds(0.01f);
	            i -= 1;
		}
	}
	/// <summary>
	/// Setting "loading" first makes Update ignore the menus and Finish return early during the
	/// fade. Alpha then climbs from 0 to 0.99 in 100 steps before the scene loads.
	/// </summary>
	public virtual IEnumerator LoadLevel(){
		state = "loading";
		float i = 0;
		while(i < 100) {
	            float a = i / 100;
	            Color b = black_splash.color;
	            b.a = a;
	            black_splash.color = b;
	            yield return new WaitForSeconds(0.01f);
	            i += 1;
		}
		if(end_level) {
		        level_for_load = 1;
		}
		Application.LoadLevel(level_for_load);
	}
	public virtual void Timer(){
		// 60 ticks to a second of game time, at any frame rate.
		deltatime += Time.deltaTime;
		// With a 0.04 s frame, deltatime 0.04 yields 2 ticks and keeps about 0.0067 s for the next
		// call.
		while(!( deltatime < 1f / 60 )) {
		        time_game_milisec += 1;
		        deltatime -= 1f / 60;
		}
		// Moves 60 ticks into one second, e.g. 61 ticks become 1 second and 1 tick.
		if(!( time_game_milisec < 60 )) {
		        time_game_sec += 1;
		        time_game_milisec -= 60;
		}
	}
	/// <summary>
	/// Ignored once the level is won. BroadcastMessage sends StopControl to the car and to every
	/// child, so components on child objects also stop.
	/// </summary>
	public virtual void Dead(){
		if(!( state == "win" )) {
		        state = "dead";
		        cam.SendMessage("StopTrack", SendMessageOptions.DontRequireReceiver);
		        car.BroadcastMessage("StopControl", SendMessageOptions.DontRequireReceiver);
		        menu_dead.SetActive(true);
		}
	}
	/// <summary>
	/// Unlike Dead, this sends StopControl only to components on the car object itself, not its
	/// children.
	/// </summary>
	public virtual void Finish(){
		// A finish after a crash is ignored.
		if(state == "dead" || state == "loading") return;
		state = "win";
		menu_win.SetActive(true);
		cam.SendMessage("StopTrack", SendMessageOptions.DontRequireReceiver);
		car.SendMessage("StopControl", SendMessageOptions.DontRequireReceiver);
		// Marks the level done with value 1 under "level" or "level_city" plus the scene name,
		// e.g. "leveltrack3" for a scene named "track3".
		if(!( city )) {
		        PlayerPrefs.SetInt("level" + Application.loadedLevelName, 1);
		}
		else {
		        PlayerPrefs.SetInt("level_city" + Application.loadedLevelName, 1);
		}
		// Copies the timer text as it stands and reads damage and top_speed from the car's
		// car_control component, which the car must have.
		menu_win_time.text = level_time_text + " : " + timer_gui_text.text;
		menu_win_demage.text = car_damage_text + " : " + car.GetComponent<car_control>().damage + "%";
		manu_win_topspeed.text = top_speed_text + " : " + car.GetComponent<car_control>().top_speed + "KM/H";
	}
	/// <summary>
	/// Until this runs, the state stays "start_game" and the timer neither counts nor shows.
	/// </summary>
	public virtual void StartGame(){
		timer_gui.SetActive(true);
		state = "game";
	}
}
