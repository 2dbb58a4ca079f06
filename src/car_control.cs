/*
 * Drives a wheeled car body from touch or mouse input and handles its paint, tuning parts and
 * crash feedback. Awake finds the wheels, wheel meshes, audio sources and body parts by child
 * name, paints the body materials with the saved color, and shows the tuning parts when the saved
 * flag is set. Each Update copies wheel collider poses onto the wheel meshes, turns input into one
 * motor torque and one brake torque for all four wheels, and switches dust and engine sound from
 * the rear wheel's slip. Collisions add damage, play hit sounds, break glass and run a stuck timer
 * that messages the GUI object. The can_jam, can_rel_damage and can_hit_audio flags gate their
 * coroutines so a new one is not started while one is pending.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class car_control : MonoBehaviour
{
	/// <summary>
	/// Indices pair with WellMesh: Update copies the pose of wheels[i] onto WellMesh[i], and
	/// wheels[3] is also sampled for ground slip.
	/// </summary>
	WheelCollider[] wheels = new WheelCollider[4];
	GameObject[] 	WellMesh = new GameObject[4];

	WheelHit grhit;

	public bool mouseTest= false;
	public bool tuning = false;

	//Tuning
	GameObject ut_roof;//unTuning part
	GameObject ut_kapot;
	GameObject ut_bamper_pered;
	GameObject ut_bamper_zad;
	GameObject t_obves_pered;//tuning part
	GameObject t_kapot;
	GameObject t_obves_left;
	GameObject t_obves_right;
	GameObject t_roof;
	GameObject t_spoiler;
	GameObject t_obves_zad;

	/// <summary>
	/// Motor and brake torques pushed to every wheel each Update while controllable; they are set
	/// only on input events, so they keep their value while a finger or button is held.
	/// </summary>
	float axel;
	float breake;
	int fing;

	public Color car_color;

	public Renderer[] 	renders;
	public Material[] 	materials;

	Transform car_mesh_root;

	ParticleEmitter dust;
	AudioSource aud;
	AudioSource haud;
	public AudioClip[] small_hits;
	public AudioClip[] big_hits;
	AudioClip hitclip;
	bool can_hit_audio = true;

	public AudioClip skveak_sound;
	public AudioClip skveak_sound_start;

	Rigidbody body;

	Vector3 	wheel_pos;
	Quaternion 	wheel_rot;

	public float		damage = 0;
	int					rel_damage;
	bool				can_rel_damage= true;

	public int			top_speed;
	/// <summary>
	/// Starting z, written back every Update so the car stays in one plane.
	/// </summary>
	float				car_pos_z;

	GameObject logik;
	GameObject cam;
	GameObject		jam_ind_obj;
	Renderer 		jam_ind_rend;
	bool			can_jam = true;
	WheelHit		grhit_jam;
	int				jan_wheel_ind;
	public AudioClip jam_sound;

	public bool can_controll  = true;

	public	bool demo;

	public virtual void Awake () 
	{
		// Only ColorR is checked before reading all three channels; alpha keeps its inspector
		// value.
		if(PlayerPrefs.HasKey("ColorR"))
		{
			car_color.r = PlayerPrefs.GetFloat("ColorR");
			car_color.g = PlayerPrefs.GetFloat("ColorG");
			car_color.b = PlayerPrefs.GetFloat("ColorB");
		}
		else
		{
			car_color = Color.red;
		}

		wheels[0] = transform.Find("wheel1").GetComponent<WheelCollider>();
		wheels[1] = transform.Find("wheel2").GetComponent<WheelCollider>();
		wheels[2] = transform.Find("wheel3").GetComponent<WheelCollider>();
		wheels[3] = transform.Find("wheel4").GetComponent<WheelCollider>();


		WellMesh[0] = transform.Find("wheel1m").gameObject;
		WellMesh[1] = transform.Find("wheel2m").gameObject;
		WellMesh[2] = transform.Find("wheel3m").gameObject;
		WellMesh[3] = transform.Find("wheel4m").gameObject;

		// The GUI object, camera and stuck indicator are looked up only if can_controll is true at
		// Awake.
		if(can_controll == true)
		{
			logik = GameObject.FindGameObjectWithTag("GUI");
			cam = GameObject.FindGameObjectWithTag("MainCamera");
			jam_ind_obj = cam.transform.Find("jam").gameObject;
			jam_ind_rend = jam_ind_obj.transform.Find("jam_ind").GetComponent<Renderer>();
		}

		aud = GetComponent<AudioSource>();
		haud = transform.Find("hits").GetComponent<AudioSource>();
		body = GetComponent<Rigidbody>();
		dust = GetComponentInChildren<ParticleEmitter>();
		car_mesh_root = transform.Find("MeshCar");
		ut_roof = car_mesh_root.Find("roof").gameObject;
		ut_kapot = car_mesh_root.Find("kapot").gameObject;
		ut_bamper_pered = car_mesh_root.Find("bamper_pered").gameObject;
		ut_bamper_zad = car_mesh_root.Find("bamper_zad").gameObject;
		t_obves_pered = car_mesh_root.Find("obves_pered").gameObject;
		t_kapot = car_mesh_root.Find("kapot_t").gameObject;
		t_obves_left = car_mesh_root.Find("obves_left").gameObject;
		t_obves_right = car_mesh_root.Find("obves_right").gameObject;
		t_roof = car_mesh_root.Find("roof_tuning").gameObject;
		t_spoiler = car_mesh_root.Find("bogaj/spoiler").gameObject;
		t_obves_zad = car_mesh_root.Find("zad_obves").gameObject;

		// Renderer.material hands back a per-renderer instance, which is why the names compared
		// below end in " (Instance)".
		renders = GetComponentsInChildren <Renderer>();
		materials = new Material[renders.Length];
		for (int i = 0; i < renders.Length; i++)
	        materials[i] = renders[i].material;

		// Paints every material not in the listed exclusions; ChangeColorMenu uses the same list,
		// so the two must be kept in step.
		foreach( Material m in materials )
		if(m.name != "spoiler (Instance)" && m.name != "fari_zad (Instance)" && m.name != "fari_pered (Instance)" && m.name != "wheel_black (Instance)" && m.name != "engine (Instance)" && m.name != "kreslo (Instance)" && m.name != "osnova (Instance)" && m.name != "rehotka (Instance)" && m.name != "car_windows (Instance)")
		{
			m.color = car_color;
		}
		// InitTuning relies on the lookups above, because kapot_t is found by its own name before
		// being renamed.
		InitTuning();
		// In the editor, mouse buttons replace touch input.
		if(Application.isEditor)
			mouseTest = true;

		car_pos_z = transform.position.z;

		if(PlayerPrefs.GetInt("Tuning") == 1)
			tuning = true;

		if(tuning == true)
			SetTuning();
	}

	/// <summary>
	/// Hides every tuning part and renames the tuning hood to "kapot", so name checks on collision,
	/// such as the hood hinge in deform, treat it like the stock hood.
	/// </summary>
	public virtual void InitTuning()
	{
		t_kapot.name = "kapot";
		t_obves_pered.SetActive(false);
		t_kapot.SetActive(false);
		t_obves_left.SetActive(false);
		t_obves_right.SetActive(false);
		t_roof.SetActive(false);
		t_spoiler.SetActive(false);
		t_obves_zad.SetActive(false);
	}

	/// <summary>
	/// Hides the stock roof, hood and bumpers and shows the tuning set; the print calls only write
	/// to the log.
	/// </summary>
	public virtual void SetTuning()
	{
		print("SetTuning");
		ut_roof.SetActive(false);
		ut_kapot.SetActive(false);
		ut_bamper_pered.SetActive(false);
		ut_bamper_zad.SetActive(false);
		print("false old patyuk");
		t_obves_pered.SetActive(true);
		t_kapot.SetActive(true);
		t_obves_left.SetActive(true);
		t_obves_right.SetActive(true);
		t_roof.SetActive(true);
		t_spoiler.SetActive(true);
		t_obves_zad.SetActive(true);
		print(transform.position);
		print(t_obves_zad.transform.position);
		print(t_spoiler.transform.localPosition);
		print("set new patyuk");
	}


	/// <summary>
	/// Recolors the same materials as Awake, without saving the color to PlayerPrefs.
	/// </summary>
	public virtual void ChangeColorMenu(Color c)
	{
		foreach( Material u in materials )
			if(u.name != "spoiler (Instance)" && u.name != "fari_zad (Instance)" && u.name != "fari_pered (Instance)" && u.name != "wheel_black (Instance)" && u.name != "engine (Instance)" && u.name != "kreslo (Instance)" && u.name != "osnova (Instance)" && u.name != "rehotka (Instance)" && u.name != "car_windows (Instance)")
				u.color = c;
	}

	/// <summary>
	/// Has no effect in scene index 0.
	/// </summary>
	public virtual void banerOffer(bool c)
	{
		if(Application.loadedLevel > 0)
			can_controll = c;
	}

	public virtual void Update () 
	{
		// In demo mode the wheel meshes are not moved and every wheel gets brake torque 10000,
		// though the control block below overwrites brakeTorque whenever can_controll is true.
		if(demo == false)
		{
			for(int i = 0; i < wheels.Length; i++)
			{
				wheels[i].GetWorldPose(out wheel_pos, out wheel_rot);
				WellMesh[i].transform.position = wheel_pos;
				WellMesh[i].transform.rotation = wheel_rot;
			}
		}
		else
		{
			foreach(WheelCollider w in wheels)
			{
				w.brakeTorque=10000;
			}
		}


		if(can_controll == true)
		{
			// Keeps the highest speed seen, truncated to an integer.
			if(top_speed < body.velocity.magnitude)
				top_speed = (int)body.velocity.magnitude;

			if(mouseTest == false)
			{

				// Touch acts only when exactly one finger is down: right of the screen middle
				// gives -1500, left gives +1500, and exactly the middle gives neither. For a
				// 1080-wide screen a touch at x 700 gives -1500. The end or cancel check comes
				// after, so lifting the finger zeroes torque and sets brake 100 in the same frame.
				for(int i=0 ; i < Input.touches.Length ; i++)
				{
					if(Input.touchCount == 1)
					{
						if(Input.touches[i].position.x > Screen.width /2)
						{
							fing = Input.touches[i].fingerId;
							axel = -1500;
							breake = 0;
						}
						if(Input.touches[i].position.x < Screen.width /2)
						{
							fing = Input.touches[i].fingerId;
							axel = 1500;
							breake = 0;
						}
						
						if(Input.touches[i].phase == TouchPhase.Ended  || Input.touches[i].phase == TouchPhase.Canceled)
						{
							dust.emit = false;

							if(aud.isPlaying)
								aud.Stop();

							axel = 0;
							breake = 100;
						}
					}
				}
			}


			// Left button gives -1500 and right button +1500; releasing either zeroes torque, sets
			// brake 150 and stops dust and sound.
			if(mouseTest == true)
			{
				if (Input.GetMouseButtonDown(0))
				{
					axel = -1500;
					breake = 0;
				}

				if(Input.GetMouseButtonUp (0))
				{
					axel = 0;
					breake = 150;
					dust.emit = false;

					if(aud.isPlaying)
						aud.Stop();
				}

				if (Input.GetMouseButtonDown(1))
				{
					axel = 1500;
					breake = 0;
				}
				if(Input.GetMouseButtonUp (1))
				{
					axel = 0;
					breake = 150;
					dust.emit = false;

					if(aud.isPlaying)
						aud.Stop();
				}
			}

			foreach(WheelCollider w in wheels)
			{
				w.motorTorque = axel;
				w.brakeTorque = breake;
			}
		}

		// Dust and engine sound run only when rear wheel 3 is grounded, its forward slip is under
		// 0.5, speed is under 20 and motor torque is beyond ±10; zero torque forces them off. When
		// the wheel is airborne only the dust stops.
		if(wheels[3].GetGroundHit(out grhit))
		{

		if(((Mathf.Abs(grhit.forwardSlip) < 0.5f && body.velocity.magnitude < 20) && axel < -10) || ((Mathf.Abs(grhit.forwardSlip) < 0.5f && body.velocity.magnitude < 20) && axel > 10))
		{
			dust.emit = true;

			if(aud.isPlaying == false)
				aud.Play();
		}
		else
		{
			dust.emit = false;

			if(aud.isPlaying)
				aud.Stop();
		}

		if(axel == 0)
		{
			dust.emit = false;

			if(aud.isPlaying)
				aud.Stop();
		}

		}
		else
		dust.emit = false;

		transform.position = new Vector3(transform.position.x, transform.position.y, car_pos_z);


	}

	/// <summary>
	/// Cancels a pending stuck timer, hides its indicator, resets the cutoff to 1 and drops
	/// control.
	/// </summary>
	public virtual void StopControl()
	{
		StopCoroutine("Jam");
		jam_ind_obj.SetActive(false);
		jam_ind_rend.material.SetFloat("_Cutoff", 1);
		can_controll = false;
		dust.emit = false;
		
		if(aud.isPlaying)
			aud.Stop();	

		axel = 0;
		breake = 100;
	}

	/// <summary>
	/// Starts the stuck timer once when the car touches something while moving slower than 2;
	/// can_jam blocks a restart until OnCollisionExit.
	/// </summary>
	public virtual void OnCollisionStay()
	{
		if(can_controll == true)
			if(can_jam == true)
				if(body.velocity.magnitude < 2)
				{
					can_jam = false;
					StartCoroutine("Jam");
				}
	}

	/// <summary>
	/// Any collider leaving contact cancels the timer and re-arms it, even if another contact
	/// remains.
	/// </summary>
	public virtual void OnCollisionExit()
	{
		if(can_controll == true)
		{ 
			StopCoroutine("Jam");
			can_jam = true;
			jam_ind_obj.SetActive(false);
			jam_ind_rend.material.SetFloat("_Cutoff", 1);
		}
	}

	/// <summary>
	/// Waits 3 seconds, asks the GUI for the replay button, then fades the indicator's _Cutoff from
	/// 1.00 to 0.02 in 99 steps of 0.02 s, about 2 s, before sending Dead.
	/// </summary>
	public virtual IEnumerator Jam()
	{
		yield return new WaitForSeconds(3);
		logik.SendMessage("ReplayButton",SendMessageOptions.DontRequireReceiver);
		jam_ind_obj.SetActive(true);
		aud.PlayOneShot(jam_sound);
		float c = 100;
		while(c > 1)
		{
			jam_ind_rend.material.SetFloat("_Cutoff", c / 100);
			yield return new WaitForSeconds(0.02f);
			c-=1;
		}
		print("dead");
		logik.SendMessage("Dead",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// While the 0.2 s damage gate is closed, later impacts get no message, sound or damage.
	/// </summary>
	public virtual void OnCollisionEnter(Collision col)
	{
		if(can_rel_damage == true)
		{
			can_rel_damage = false;

			col.contacts[0].thisCollider.gameObject.SendMessage("CollisionEnter",col.relativeVelocity.magnitude,SendMessageOptions.DontRequireReceiver);
		
		// && binds tighter than ||: glass breaks on a roof hit above 20 or on any hit above 35.
		if(col.contacts[0].thisCollider.gameObject.name == "roof" && col.relativeVelocity.magnitude > 20 || col.relativeVelocity.magnitude > 35)
			car_mesh_root.gameObject.BroadcastMessage("BreakeGlass", SendMessageOptions.DontRequireReceiver);	

		// A speed of exactly 35 picks neither clip.
		if(col.relativeVelocity.magnitude < 35)
		{
			hitclip = small_hits[Random.Range(0, small_hits.Length)];
			StartCoroutine("PlayAudioHit");
		}

		if(col.relativeVelocity.magnitude > 35)
		{
			hitclip = big_hits[Random.Range(0, big_hits.Length)];
			StartCoroutine("PlayAudioHit");
		}
		// The coroutine adds rel_damage before its first yield, so it is set first; e.g. 48 speed
		// gives 12.
		rel_damage = (int)(col.relativeVelocity.magnitude / 4);
		StartCoroutine("RelDemage");

		}
	}

	/// <summary>
	/// Adds damage at once and reopens the gate 0.2 s later.
	/// </summary>
	public virtual IEnumerator RelDemage()
	{
		damage += rel_damage;
		yield return new WaitForSeconds(0.2f);
		can_rel_damage = true;
	}

	public virtual void AddDamage()
	{
		damage += 10;
	}

	/// <summary>
	/// A hit sound requested while one is still playing is dropped; the clip's length sets how long
	/// the gate stays closed.
	/// </summary>
	public virtual IEnumerator PlayAudioHit()
	{
		if(can_hit_audio == true)
		{
			can_hit_audio = false;
			haud.PlayOneShot(hitclip);
			yield return new WaitForSeconds(hitclip.length);
			can_hit_audio = true;
		}
	}
}
