using UnityEngine;

public class Passenger : MonoBehaviour {

	public  bool  In;

	Animator anim;

	public bool walk;

	public float Speed = 10f;

	void Start () {
		anim = GetComponent<Animator> ();
	}
	

	void Update () {
		
	if(In)
		{

			// Boarding passengers walk only while the bus is within 25 units, under speed 2 and
			// OnLoadOffLoad reports it stopped; leaving ones walk every frame.
			if(Vector3.Distance (transform.position , RCCCarControllerV2.Instance.transform.position) < 25 && RCCCarControllerV2.Instance.speed < 2 && OnLoadOffLoad.BusIsOnStop)
			{
				print ("WALK");
				WalkIn ();
			}
			else
			{
				
			}
	
	
		}
		
	else
		{
			WalkOut ();
		}
	}

	void WalkOut()
	{
		anim.Play ("Walk");
		transform.Translate (Vector3.forward * Time.deltaTime*Speed);
	}

	void WalkIn()
	{
		anim.Play ("Walk");
		transform.Translate (Vector3.forward * Time.deltaTime*Speed);
		transform.LookAt (RCCCarControllerV2.Instance.transform.position);
	
	}

	void OnTriggerEnter(Collider col){

		if (col.GetComponent<RCCCarControllerV2> () && GetComponent<Passenger>().In) {

			OnLoadOffLoad.Counter++;
			Destroy (gameObject);

		}
	}

}
