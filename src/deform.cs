/*
 * Dents a car's meshes on impact and hangs doors, the hood and a part named bogaj on hinges. On a
 * hit at or above minForce, each vertex of the hit collider's mesh within deformRadius of a
 * contact point is pushed along the relative velocity, scaled by the heavier mass, a distance
 * falloff and multiplier, then optionally clamped by maxDeform. Update eases vertices back toward
 * the pre-hit snapshot while bounceBackSpeed is positive, until all are within bounceBackSleepCap.
 * The have_joint flags let each part detach once.
 */
using UnityEngine;

[System.Serializable]
public class deform : MonoBehaviour
{
	public float minForce = 1.0f;
	public float multiplier = 0.1f;
	public float deformRadius = 1.0f;
	/// <summary>
	/// maxDeform of 0 turns the clamp off; bounceBackSpeed of 0 turns recovery off.
	/// </summary>
	public float maxDeform = 0.0f;
	public float bounceBackSpeed = 0.0f;
	public float bounceBackSleepCap = 0.001f;
	public bool onCollision = true;
	public bool onCall = true;
	public bool updateCollider = false;
	public bool updateColliderOnBounce = false;

	private Matrix4x4 tf;
	private Vector3 point;
	private Vector3 vec;
	private Transform meshCar;
	private Mesh mesh;
	private Transform deformobj;
	private Vector3[] permaVerts;
	private bool sleep = true;
	HingeJoint hj;
	Transform door_left;
	Transform door_right;
	/// <summary>
	/// Indices: 0 left door, 1 right door, 2 kapot, 3 bogaj.
	/// </summary>
	bool[] have_joint = new bool[4];

	Collider[] car_colliders;

	public virtual void Awake()
	{
		meshCar = transform.Find("MeshCar");
		door_left = meshCar.Find("left_door");
		door_right = meshCar.Find("right_door");
		for(int i = 0; i < have_joint.Length; i++)
		have_joint[i] = true;
	
		car_colliders = GetComponentsInChildren<Collider>();
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// The mesh and snapshot come from the first contact's collider, which needs a MeshFilter;
		// the snapshot is taken on every hit, so maxDeform and bounce-back measure from the shape
		// before this hit.
		mesh = collision.contacts[0].thisCollider.GetComponent<MeshFilter>().mesh;
		deformobj = collision.contacts[0].thisCollider.transform;
		permaVerts = mesh.vertices;

		if(onCollision == true)
		if(collision.relativeVelocity.magnitude >= minForce)
		{
			sleep = false;
			Vector3[] verts = mesh.vertices;
			tf = deformobj.worldToLocalMatrix;
			// Each contact adds its own push. With relative speed 5, mass 1000, multiplier 0.1 and
			// a vertex 0.25 from a contact with radius 1, the falloff is 0.75 and the push is 5 ×
			// 1000 × 0.75 × 0.1 = 375 local units before the clamp.
			for(int i = 0; i < verts.Length; i++)
			{
				foreach(ContactPoint cp in collision.contacts)
				{
					point = tf.MultiplyPoint(cp.point);
					vec = tf.MultiplyVector(collision.relativeVelocity * UsedMass(collision));
       				if((point - verts[i]).magnitude < deformRadius)
       				{
						verts[i] += (vec * ((deformRadius - (point - verts[i]).magnitude) / deformRadius) * multiplier);
						// Pulls a vertex that moved too far back onto a sphere of radius maxDeform
						// around its snapshot position.
						if( maxDeform > 0 )
							if( (verts[i] - permaVerts[i]).magnitude > maxDeform )
								verts[i] = permaVerts[i] + (verts[i] - permaVerts[i]).normalized * maxDeform;
					}
				}
			}
			mesh.vertices = verts;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
		}

		// && binds tighter: the door detaches when it is hit itself, or on any hit above 40, while
		// still attached. It is unparented and hinged to the car body about y, swinging -90 to 0
		// degrees, and breaks off beyond 5000 force or torque.
		if(collision.contacts[0].thisCollider.gameObject.name == "left_door" && have_joint[0] == true || have_joint[0] == true && collision.relativeVelocity.magnitude > 40)
		{	
			have_joint[0] = false;
			door_left.parent = null;
			door_left.gameObject.AddComponent(typeof(Rigidbody));
			door_left.gameObject.AddComponent(typeof(HingeJoint));
			hj = door_left.gameObject.GetComponent<HingeJoint>();
			hj.connectedBody = GetComponent<Rigidbody>();
			hj.anchor = new Vector3(1.67f,1.33f,-1.89f);
			hj.autoConfigureConnectedAnchor = true;
			hj.connectedAnchor = new Vector3(1.89f,0.09f,-1.66f);
			hj.axis = new Vector3(0, 1, 0);
			hj.useLimits = true;
			JointLimits limits = hj.limits;
			limits.min = -90;
			limits.max = 0;
			hj.limits = limits;
			hj.breakForce = 5000;
			hj.breakTorque = 5000;
		}
		// Same as the left door, with the connected anchor mirrored in x.
		if(collision.contacts[0].thisCollider.gameObject.name == "right_door" && have_joint[1] == true || have_joint[1] == true && collision.relativeVelocity.magnitude > 40)
		{	
			have_joint[1] = false;
			door_right.parent = null;
			door_right.gameObject.AddComponent(typeof(Rigidbody));
			door_right.gameObject.AddComponent(typeof(HingeJoint));
			hj = door_right.gameObject.GetComponent<HingeJoint>();
			hj.connectedBody = GetComponent<Rigidbody>();
			hj.anchor = new Vector3(1.67f,1.33f,-1.89f);
			hj.autoConfigureConnectedAnchor = true;
			hj.connectedAnchor = new Vector3(-1.89f,0.09f,-1.66f);
			hj.axis = new Vector3(0, 1, 0);
			hj.useLimits = true;
			JointLimits limits = hj.limits;
			limits.min = -90;
			limits.max = 0;
			hj.limits = limits;
			hj.breakForce = 5000;
			hj.breakTorque = 5000;
		}

		// bogaj and kapot detach only when hit themselves, with no speed fallback; kapot swings 0
		// to 90 degrees about z.
		if(collision.contacts[0].thisCollider.gameObject.name == "bogaj" && have_joint[3] == true)
		{	
			have_joint[3] = false;
			collision.contacts[0].thisCollider.transform.parent = null;
			collision.contacts[0].thisCollider.gameObject.AddComponent(typeof(Rigidbody));
			collision.contacts[0].thisCollider.gameObject.AddComponent(typeof(HingeJoint));
			hj = collision.contacts[0].thisCollider.gameObject.GetComponent<HingeJoint>();
			hj.connectedBody = GetComponent<Rigidbody>();
			hj.anchor = new Vector3(-3.0f,2.12f,0);
			hj.autoConfigureConnectedAnchor = true;
			hj.connectedAnchor = new Vector3(0,0.07f,3.08f);
			hj.axis = new Vector3(0, 0, 1);
			hj.useLimits = true;
			JointLimits limits = hj.limits;
			limits.min = -90;
			limits.max = 0;
			hj.limits = limits;
			hj.breakForce = 5000;
			hj.breakTorque = 5000;
		}

		if(collision.contacts[0].thisCollider.gameObject.name == "kapot" && have_joint[2] == true)
		{	
			have_joint[2] = false;
			collision.contacts[0].thisCollider.transform.parent = null;
			collision.contacts[0].thisCollider.gameObject.AddComponent(typeof(Rigidbody));
			collision.contacts[0].thisCollider.gameObject.AddComponent(typeof(HingeJoint));
			hj = collision.contacts[0].thisCollider.gameObject.GetComponent<HingeJoint>();
			hj.connectedBody = GetComponent<Rigidbody>();
			hj.anchor = new Vector3(1.6f,1.52f,0);
			hj.autoConfigureConnectedAnchor = true;
			hj.connectedAnchor = new Vector3(0,0.1f,-1.6f);
			hj.axis = new Vector3(0, 0, 1);
			hj.useLimits = true;
			JointLimits limits = hj.limits;
			limits.min = 0;
			limits.max = 90;
			hj.limits = limits;
			hj.breakForce = 5000;
			hj.breakTorque = 5000;
		}
	}

	public virtual void Update()
	{
		// sleep is set first and cleared if any vertex is still farther than the cap. Each frame
		// closes a deltaTime × speed share of the gap: speed 2 at 0.02 s moves 4% of it.
		if(!sleep && bounceBackSpeed > 0)
		{
       			sleep = true;
			Vector3[] verts = mesh.vertices;
			for(int i = 0; i < verts.Length; i++)
			{
				verts[i] += (permaVerts[i] - verts[i]) * (Time.deltaTime * bounceBackSpeed);
				if((permaVerts[i] - verts[i]).magnitude >= bounceBackSleepCap)
					sleep = false;
			}
				
			mesh.vertices = verts;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
		}
	}

	/// <summary>
	/// Returns the heavier of the two rigidbodies, or 1 if neither has one; a 1000 car hitting a
	/// 200 body gives 1000.
	/// </summary>
	public virtual float UsedMass(Collision collision)
	{
		if(!collision.rigidbody)
			if(!GetComponent<Rigidbody>())
				return 1;
			else
				return GetComponent<Rigidbody>().mass;
		else
			if(!GetComponent<Rigidbody>())
				return collision.rigidbody.mass;
			else
			if(collision.rigidbody.mass <= GetComponent<Rigidbody>().mass)
				return GetComponent<Rigidbody>().mass;
			else
				return collision.rigidbody.mass;
	}
}
