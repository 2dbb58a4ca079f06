// Car jobs: car_control, deform, joint, engine_sound and camera_control on a
// level scene, with the host reporting touches, wheel contact, speeds and hits.
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class CarTests
{
    /// <summary>
    /// Wheel colliders one to four in that order, so index 3 is wheel4, the wheel the dust, sound
    /// and engine tests set.
    /// </summary>
    static WheelCollider[] Wheels() => Enumerable.Range(1, 4).Select(i => Find<WheelCollider>("carOrigin/wheel" + i)).ToArray();

    /// <summary>
    /// Torque and brake are compared as one pair on every wheel, so a failure shows both values
    /// together.
    /// </summary>
    static void AssertWheels(float torque, float brake) =>
        Assert.All(Wheels(), w => Assert.Equal((torque, brake), (w.motorTorque, w.brakeTorque)));

    [Fact]
    public void a_touch_right_drives_left_reverses_the_middle_does_nothing_and_its_end_brakes()
    {
        Play.Level("1");
        // The stub screen is 800 wide, so x 600 is in the right part, 400 in the middle and 200 in
        // the left; right expects -1500 motor torque and left +1500.
        Touch(600, 240);
        AssertWheels(-1500, 0);
        Touch(400, 240);
        // A middle touch keeps the torque the previous touch set instead of zeroing it.
        AssertWheels(-1500, 0);
        Touch(200, 240);
        AssertWheels(1500, 0);
        // Lifting the finger expects torque 0 with a brake of 100, and dust and the car's sound
        // off.
        Touch(200, 240, TouchPhase.Ended);
        AssertWheels(0, 100);
        Assert.False(Find<ParticleEmitter>("carOrigin/dust").emit);
        Assert.False(Find<AudioSource>("carOrigin").isPlaying);
    }

    [Fact]
    public void a_lone_second_finger_that_lifts_still_brakes()
    {
        Play.Level("1");
        // Finger id 1 goes down and up with no finger 0, so the brake must not depend on the first
        // finger.
        Touch(600, 240, TouchPhase.Began, 1);
        Touch(600, 240, TouchPhase.Ended, 1);
        AssertWheels(0, 100);
    }

    [Fact]
    public void with_mouseTest_the_left_button_drives_the_right_reverses_and_a_release_brakes()
    {
        Play.Level("1");
        // With mouseTest on, the loop expects button 0 to give -1500, button 1 +1500, and each
        // release a brake of 150, more than the 100 a lifted touch gives.
        Find<car_control>("carOrigin").mouseTest = true;
        foreach ((int button, float torque) in new[] { (0, -1500f), (1, 1500f) })
        {
            Input.SetMouseButton(button, true);
            Run(FrameTime);
            AssertWheels(torque, 0);
            Input.SetMouseButton(button, false);
            Run(FrameTime);
            AssertWheels(0, 150);
        }
    }

    [Fact]
    public void dust_and_sound_follow_wheel_4_speed_is_kept_z_held_and_wheels_drawn_at_their_poses()
    {
        Play.Level("1");
        WheelCollider wheel = Wheels()[3];
        var dust = Find<ParticleEmitter>("carOrigin/dust");
        (wheel.grounded, wheel.ground.forwardSlip) = (true, 0.1f);
        Touch(600, 240);
        Assert.True(dust.emit && Find<AudioSource>("carOrigin").isPlaying);
        wheel.ground.forwardSlip = 0.9f;
        Run(FrameTime);
        Assert.False(dust.emit || Find<AudioSource>("carOrigin").isPlaying);
        GameObject car = Find("carOrigin");
        // A speed of 30.7 is expected to be kept as top_speed 30, so the fraction is dropped
        // rather than rounded, and a z of 9 is pulled back to 5 within one frame.
        car.GetComponent<Rigidbody>().velocity = new Vector3(30.7f, 0, 0);
        car.transform.position = new Vector3(3, 2, 9);
        Run(FrameTime);
        Assert.Equal(30, car.GetComponent<car_control>().top_speed);
        Assert.Equal(5, car.transform.position.z);
        // The drawn wheel4m mesh is expected at exactly the collider's position.
        Assert.Equal(wheel.transform.position, Find("carOrigin/wheel4m").transform.position);

        // After Start and 0.3 s every wheel is expected to hold a brake of 10000.
        Start();
        Run(0.3f);
        Assert.All(Wheels(), w => Assert.Equal(10000, w.brakeTorque));
    }

    [Fact]
    public void hits_add_speed_over_4_once_per_0_2_s_with_one_sound_at_a_time_and_break_the_glass()
    {
        Play.Level("1");
        car_control car = Find<car_control>("carOrigin");
        var hits = Find<AudioSource>("carOrigin/hits");
        // Two crashes in the same instant: the expected 5 matches 20 / 4 with the 40 not counted;
        // after 0.25 s a 34 counts again, 5 + 8 = 13 with the half dropped.
        Crash("kuzov", 20);
        Crash("kuzov", 40);
        Assert.Equal(5, car.damage);
        Run(0.25f);
        Crash("kuzov", 34);
        Assert.Equal(13, car.damage);
        // Exactly one hit clip has played over the three crashes, its name beginning with
        // small_hit, and the glass is still there after a 34.
        Assert.Equal(new[] { "small_hit" }, hits.played.Select(c => c.name[..9]));
        Assert.True(Shown("carOrigin/MeshCar/glass"));
        Run(0.5f);
        // A 36 is expected to play big_hit and take the glass out of MeshCar.
        Crash("kuzov", 36);
        Assert.Equal("big_hit", hits.played.Last().name);
        Assert.Null(Find("carOrigin/MeshCar").transform.Find("glass"));
        // The expected 32 matches 13 + 36 / 4 = 22 from that crash plus 10 from AddDamage sent
        // with no argument.
        car.gameObject.SendMessage("AddDamage");
        Assert.Equal(32, car.damage);

        // On a fresh level a single roof hit at 21 also removes the glass.
        Play.Level("1");
        Crash("roof", 21);
        Assert.Null(Find("carOrigin/MeshCar").transform.Find("glass"));
    }

    [Fact]
    public void saved_tuning_shows_the_kit_and_hides_the_stock_parts()
    {
        Play.Level("1");
        Assert.False(Shown("carOrigin/MeshCar/roof_tuning"));
        Assert.True(Shown("carOrigin/MeshCar/roof"));
        PlayerPrefs.SetInt("Tuning", 1);
        Application.LoadLevel("1");
        Run(FrameTime);
        Assert.All(new[] { "obves_pered", "obves_left", "obves_right", "roof_tuning", "zad_obves", "bogaj/spoiler" }, p => Assert.True(Shown("carOrigin/MeshCar/" + p)));
        Assert.All(new[] { "roof", "kapot", "bamper_pered", "bamper_zad" }, p => Assert.False(Shown("carOrigin/MeshCar/" + p)));
        Assert.Single(Find("carOrigin/MeshCar").GetComponentsInChildren<Collider>(), c => c.name == "kapot");
    }

    [Fact]
    public void StopControl_brakes_and_hides_the_jam_and_banerOffer_switches_control()
    {
        Play.Level("1");
        GameObject car = Find("carOrigin");
        car.SendMessage("banerOffer", false);
        Touch(600, 240);
        AssertWheels(0, 0);
        car.SendMessage("banerOffer", true);
        Touch(600, 240);
        AssertWheels(-1500, 0);
        car.SendMessage("StopControl");
        Assert.False(car.GetComponent<car_control>().can_controll);
        Assert.Equal(1, Find<Renderer>("MainCamera/jam/jam_ind").material.GetFloat("_Cutoff"));
        Assert.False(Find<ParticleEmitter>("carOrigin/dust").emit);
    }

    /// <summary>
    /// Builds one contact at point on the named part's collider, a relative velocity of size speed
    /// straight along -z, and an optional other body.
    /// </summary>
    static Collision Hit(string part, Vector3 point, float speed, Rigidbody other = null)
    {
        var collider = Find<Collider>("carOrigin/MeshCar/" + part);
        return new Collision { contacts = new[] { new ContactPoint { point = point, thisCollider = collider } }, relativeVelocity = new Vector3(0, 0, -speed), rigidbody = other };
    }

    [Fact]
    public void a_hit_dents_its_part_within_the_radius_capped_and_springing_back()
    {
        Play.Level("1");
        GameObject car = Find("carOrigin");
        Mesh mesh = Find<MeshFilter>("carOrigin/MeshCar/kuzov").mesh;
        Vector3[] rest = mesh.vertices;
        Vector3 corner = car.transform.position + rest[7];
        // Speed 0.5 is expected to leave the mesh as it was; speed 10 leaves vertices 0 to 6 alone
        // and moves vertex 7, the one under the contact, by exactly 0.5, and 0.2 s later it has
        // partly moved back, to between 0.01 and 0.4.
        car.SendMessage("OnCollisionEnter", Hit("kuzov", corner, 0.5f));
        Assert.Equal(rest, mesh.vertices);
        car.SendMessage("OnCollisionEnter", Hit("kuzov", corner, 10));
        Vector3[] dented = mesh.vertices;
        Assert.Equal(rest.Take(7), dented.Take(7));
        Assert.Equal(0.5f, (dented[7] - rest[7]).magnitude, 4);
        Run(0.2f);
        Assert.InRange((mesh.vertices[7] - rest[7]).magnitude, 0.01f, 0.4f);

        Play.Level("1");
        car = Find("carOrigin");
        // With maxDeform 0 a speed 1 hit is expected to move vertex 7 by 100, and a roof hit at
        // the same speed with the 5000-mass truck as the other body by 500, five times as far.
        car.GetComponent<deform>().maxDeform = 0;
        Rigidbody truck = new GameObject("truck").AddComponent<Rigidbody>();
        truck.mass = 5000;
        car.SendMessage("OnCollisionEnter", Hit("kuzov", corner, 1));
        Assert.Equal(100, (Find<MeshFilter>("carOrigin/MeshCar/kuzov").mesh.vertices[7] - rest[7]).magnitude, 2);
        Run(0.3f);
        car.SendMessage("OnCollisionEnter", Hit("roof", corner, 1, truck));
        Assert.Equal(500, (Find<MeshFilter>("carOrigin/MeshCar/roof").mesh.vertices[7] - rest[7]).magnitude, 2);
    }

    [Fact]
    public void doors_break_loose_when_hit_or_over_40_and_trunk_and_hood_when_hit()
    {
        Play.Level("1");
        // A left door hit at 10 is expected to leave the hierarchy with a hinge to the car's body,
        // limits -90 to 0 and break force 5000, while the right door stays in MeshCar.
        Crash("left_door", 10);
        Assert.Null(Find("left_door").transform.parent);
        Assert.NotNull(Find("carOrigin/MeshCar").transform.Find("right_door"));
        var hinge = Find<HingeJoint>("left_door");
        Assert.Equal((Find<Rigidbody>("carOrigin"), -90f, 0f, 5000f), (hinge.connectedBody, hinge.limits.min, hinge.limits.max, hinge.breakForce));
        // The 0.3 s waits outlast the 0.25 s after which the hits test saw a crash count again.
        Run(0.3f);
        // A kuzov crash over 40 is expected to give the right door a hinge too, though the door
        // itself was not hit.
        Crash("kuzov", 41);
        Assert.NotNull(Find<HingeJoint>("right_door"));
        Run(0.3f);
        // Trunk and hood hits are expected to hinge them, the trunk about the z axis and the hood
        // opening up to 90.
        Crash("bogaj", 5);
        Run(0.3f);
        Crash("kapot", 5);
        Assert.Equal(new Vector3(0, 0, 1), Find<HingeJoint>("bogaj").axis);
        Assert.Equal(90, Find<HingeJoint>("kapot").limits.max);
    }

    [Fact]
    public void a_part_breaks_off_over_fors_NewForce_scales_it_and_glass_breaks_into_debris()
    {
        Play.Level("1");
        car_control car = Find<car_control>("carOrigin");
        // 30 is expected to give 7, matching 30 / 4 with the half dropped.
        Crash("bamper_pered", 30);
        Assert.Equal(7, car.damage);
        // After NewForce 0.5 a 16 crash breaks the rear bumper loose with a body of its own; the
        // expected 21 matches 7 + 16 / 4 + 10, the same 10 that AddDamage added in the hits test.
        Find("carOrigin/MeshCar/bamper_zad").SendMessage("NewForce", 0.5f);
        Run(0.3f);
        Crash("bamper_zad", 16);
        Assert.Null(Find("bamper_zad").transform.parent);
        Assert.NotNull(Find<Rigidbody>("bamper_zad"));
        Assert.Equal(21, car.damage);
        // BreakeGlass is expected to spawn a debris clone and play exactly one clip, glass, on the
        // car's source.
        Find("carOrigin/MeshCar/glass").SendMessage("BreakeGlass");
        Assert.NotNull(Find("debris(Clone)"));
        Assert.Equal("glass", Find<AudioSource>("carOrigin").played.Single().name);
    }

    [Fact]
    public void the_engine_clip_and_pitch_follow_the_rpm_band_capped_and_stop_with_StopControl()
    {
        Play.Level("1");
        var engine = Find<AudioSource>("carOrigin/engine");
        // rpm -1000 expects the low clip at pitch 4/3, about 1.3333; 9000 expects the high clip at
        // 1 + (200/3)/150, about 1.4444, both checked to four places.
        foreach ((float rpm, string clip, float pitch) in new[] { (-1000f, "engine_low", 4 / 3f), (9000f, "engine_high", 1 + 200 / 3f / 150) })
        {
            Wheels()[3].rpm = rpm;
            Run(FrameTime);
            Assert.Equal((clip, true), (engine.clip.name, engine.isPlaying));
            Assert.Equal(pitch, engine.pitch, 4);
        }
        // Broadcast from the car root so every script under it gets StopControl; the engine must
        // be silent within 0.1 s.
        Find("carOrigin").BroadcastMessage("StopControl", SendMessageOptions.DontRequireReceiver);
        Run(0.1f);
        Assert.False(engine.isPlaying);
    }

    [Fact]
    public void the_camera_follows_the_car_plus_vec_until_StopTrack()
    {
        Play.Level("1");
        Transform car = Find("carOrigin").transform, cam = Find("MainCamera").transform;
        // A car at (7, 3, 5) puts the camera at (7, 5, -5), an offset of (0, 2, -10); after
        // StopTrack a moved car leaves the camera where it was.
        car.position = new Vector3(7, 3, 5);
        Run(FrameTime);
        Assert.Equal(new Vector3(7, 5, -5), cam.position);
        cam.gameObject.SendMessage("StopTrack");
        car.position = new Vector3(9, 3, 5);
        Run(FrameTime);
        Assert.Equal(new Vector3(7, 5, -5), cam.position);
    }
}
