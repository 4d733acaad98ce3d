/*
 * A chest that pays coins once. Awake picks the amount from the GameObject's name and hands it to
 * the coin sprite so that sprite's Start can show it. The first trigger entry opens the chest,
 * plays two sounds and the particles, adds the coins to the game data and tells PlayerController
 * that one more chest was opened.
 */
using UnityEngine;

public class CofreCoins : MonoBehaviour
{
	bool _consumido;
    public GameObject _nodoAnimator;
    Animator _animator;
	public GameObject _spriteCoin;
	Animator _animSpriteCoin;

    AudioSource _playerAudioAbrir;
    AudioSource _playerAudioCoin;

    public ParticleSystem _particulaDeCoin;

    StateManager _manager;

	int _coins;

    private PlayerController _playerController;

    private void Awake()
    {
       _coins = SeleccionadorDePremios(gameObject.name);
        // This runs in Awake so the value is set before CoinSpriteCofre.Start writes its "+N"
        // text.
        _spriteCoin.GetComponent<CoinSpriteCofre>().Coins = _coins;
    }
    // Start is called before the first frame update
    void Start()
    {
        _playerController = GameObject.Find("Player").GetComponent<PlayerController>();

        _consumido = false;
        _animator = _nodoAnimator.GetComponent<Animator>();
		_animSpriteCoin = _spriteCoin.GetComponent<Animator>();

        AudioSource[] _audios = GetComponents<AudioSource>();

        // Two AudioSources are expected, in order: the open sound first, then the coin sound.
        _playerAudioAbrir = _audios[0];
        _playerAudioCoin = _audios[1];

        _manager = GameObject.Find("GameManager").GetComponent<StateManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
		if (_spriteCoin != null && !_consumido)
		{
            // The flag is set first so that any later entry, by any collider, neither pays nor
            // counts again.
            _consumido = true;
            _animator.SetTrigger("Abrir");
			_animSpriteCoin.SetTrigger("Ejecutar");
            _playerAudioAbrir.Play();
            _playerAudioCoin.Play();
            _particulaDeCoin.Play();
            _manager.gameDataRef.SumarCoins(_coins);
            _playerController.CofresAbiertosSubirUnaUnidad();
        }
    }

	private int SeleccionadorDePremios(string nombre)
	{
		// Random.Range with integers excludes its maximum. CofreAzul pays 1 to 5, CofreAzulCian 6
		// to 10, CofreVerde 10 to 15, CofreRojo 15 to 20 and CofreMorado 20 to 30 coins; any other
		// name pays exactly 1.
		int coins = 1;
		if (nombre =="CofreAzul")
		{
			coins =Random.Range(1, 6);
		}
		else if(nombre == "CofreAzulCian")
		{
			coins = Random.Range(6, 11);
		}
		else if(nombre == "CofreVerde")
		{
			coins = Random.Range(10, 16);
		}
		else if(nombre == "CofreRojo")
		{
			coins = Random.Range(15, 21);
		}
		else if(nombre == "CofreMorado")
		{
			coins = Random.Range(20, 31);
		}
		return coins;
	}
}
