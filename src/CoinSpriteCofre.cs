/*
 * Shows the coins a chest gave as "+N" and turns once to face the same way as the main camera;
 * Destruir removes the whole object.
 */
using UnityEngine;

public class CoinSpriteCofre : MonoBehaviour
{

	public TextMesh _texto;

	Camera m_Camera;

	int _coins;

	public int Coins
	{
		get
		{
			return _coins;
		}
		set
		{
			_coins = value;
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		// Coins must be set before this Start runs; otherwise the text shows "+0".
		_texto.text = "+" + _coins.ToString();
		m_Camera = Camera.main;
		// The sprite copies the camera's rotation rather than aiming at the camera's position, so
		// it lies parallel to the view. This happens only once, at Start.
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
	m_Camera.transform.rotation * Vector3.up);
	}

	public void Destruir()
	{
		Destroy(this.gameObject);
	}
}
