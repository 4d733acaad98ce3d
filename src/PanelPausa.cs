/*
 * Toggles a pause menu panel. Each Pausar call plays the menu button sound and flips _estaPausado.
 * When pausing, it hides the HUD pause button and fires the panel Animator's "Mostrar" trigger.
 * When resuming, it shows the button again and fires "Ocultar". Start caches the Animator and
 * StateManager, then wires the panel's continue button to Pausar, so that button works as the same
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPausa : MonoBehaviour
{

    private Animator _animPanel;
    private StateManager _stateManager;

    private bool _estaPausado;

    // Use this for initialization
    void Start()
    {
        _estaPausado = false;

        _animPanel = this.gameObject.GetComponent<Animator>();

        _stateManager = FindObjectOfType<StateManager>();

        AsignarBotones();
    }

    public void Pausar()
    {
        this._stateManager._audioEngine.ReproducirSonidoBotonMenu();

        if (!this._estaPausado)
        {
            this._estaPausado = true;
            MostrarMenuPausa();
        }
        else
        {
            this._estaPausado = false;
            OcultarMenuPausa();
        }
    }

    private void MostrarMenuPausa()
    {
        Button bP = GameObject.Find("Canvas/HUD/UIPausa").GetComponent<Button>();
        bP.gameObject.SetActive(false);

        this._animPanel.SetTrigger("Mostrar");
    }

    private void OcultarMenuPausa()
    {
        // GameObject.Find does not return inactive objects, so the hidden button is reached
        // through its active HUD parent with Transform.Find, which does see inactive children.
        Button bP = GameObject.Find("Canvas/HUD").transform.Find("UIPausa").GetComponent<Button>();
        bP.gameObject.SetActive(true);

        this._animPanel.SetTrigger("Ocultar");
    }

    private void PausarJuego()
    {
        this._stateManager.PausarJuego();

    }

    private void ReanudarJuego()
    {
        this._stateManager.ReanudarJuego();
    }

    private void AsignarBotones()
    {
        Button bReanudar = GameObject.Find("Canvas/PanelPausa/BotonContinuar/Boton").GetComponent<Button>();
        // Removes listeners added from script only; persistent listeners set in the Inspector are
        // not affected by RemoveAllListeners.
        bReanudar.onClick.RemoveAllListeners();
        bReanudar.onClick.AddListener(() => { this.Pausar(); });
    }
}
