using UnityEngine;

/// <summary>
/// The roulette ball. num is the number of the pocket it rests in, read by the wheel when the
/// spin ends; the pockets are trigger colliders named by their number ("0" to "36").
/// </summary>
public class RouletteBall : MonoBehaviour
{
	static RouletteBall s_Instance = null;

	public static RouletteBall instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(RouletteBall)) as RouletteBall;
				if (s_Instance == null)
					Debug.Log("Could not locate an RouletteBall object. \n You have to have exactly one RouletteBall in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	/// <summary>
	/// -1 until the ball has come to rest in a pocket.
	/// </summary>
	public int num = -1;

	private Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	/// <summary>
	/// Puts the ball back where it starts a spin and forgets the last number.
	/// </summary>
	public void Reset()
	{
		num = -1;
		transform.localPosition = startPosition;
	}

	void OnTriggerStay(Collider pocket)
	{
		int pocketNum;
		if (int.TryParse(pocket.name, out pocketNum))
		{
			num = pocketNum;
		}
	}
}
