/*
 * Runs the login panel. When the game manager already records a login, the panel hides itself;
 * otherwise it sends the typed email and password to the API. The request then races a success
 * callback, a failure callback and a timeout coroutine. The shared isWaitingResponse flag decides
 * the winner: whichever outcome clears it first acts, and the later ones return early. On success
 * the login flag is persisted and the panel is deactivated between a close and an open transition.
 * Failure or timeout shows a message, which a second coroutine clears after timeTextToFade
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Managers;

public class LoginController : MonoBehaviour
{
    /// <summary>
    /// Seconds that TimeoutHandler waits before it gives up on a pending login.
    /// </summary>
    [SerializeField][Range(5f, 30f)] private float timeoutConection;
    [SerializeField][Range(1f, 5f)] private float timeTextToFade;
    [SerializeField] private InputField inpEmail;
    [SerializeField] private InputField inpPassword;
    [SerializeField] private Button btnLogin;
    [SerializeField] private Text txtInfo;
    [SerializeField] private Text txtEmail;
    [SerializeField] private Text txtPassword;
    [SerializeField] private Button btnForgot;
    [SerializeField] private Button btnRegister;
    private IEnumerator timeoutWorker;
    private IEnumerator textFadeWorker;
    /// <summary>
    /// True only between a login click and the first of success, failure or timeout; it keeps the
    /// callbacks and the timeout from acting twice.
    /// </summary>
    private bool isWaitingResponse = false;

    void Awake()
    {
        if (GameManager.Instance.isLogin)
            gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Returns before any listener is added when the login flag is already set.
        if (GameManager.Instance.isLogin)
        {
            gameObject.SetActive(false);
            return;
        }

        btnLogin.onClick.AddListener(OnBtnLoginClick);
        btnForgot.onClick.AddListener(() =>
        {
            Application.OpenURL("https://account.portal.example/forget");
        });
        btnRegister.onClick.AddListener(() =>
        {
            Application.OpenURL("https://account.portal.example/register");
        });
        // Created up front so that the first StopCoroutine call in either handler receives an
        // enumerator rather than null.
        timeoutWorker = TimeoutHandler();
        textFadeWorker = TextFadeHandler();
    }

    // Update is called once per frame
    void Update()
    {
        // Each placeholder label shows only while its field is empty.
        txtEmail.gameObject.SetActive(inpEmail.text.Length == 0);
        txtPassword.gameObject.SetActive(inpPassword.text.Length == 0);
    }

    void OnBtnLoginClick()
    {
        // The button stays disabled until a callback or the timeout re-enables it, so only one
        // request is pending at a time.
        btnLogin.interactable = false;
        isWaitingResponse = true;
        // A fresh enumerator is needed each click, because a finished enumerator cannot be run
        // again.
        timeoutWorker = TimeoutHandler();
        StartCoroutine(timeoutWorker);
        APIConnection.Login(inpEmail.text, inpPassword.text, (value) =>
        {
            // Ignored when the timeout has already fired and cleared the flag.
            if (!isWaitingResponse) return;

            btnLogin.interactable = true;
            isWaitingResponse = false;
            StopCoroutine(timeoutWorker);
            timeoutWorker = null;

            // Set before SaveLoginState, because that method writes whatever isLogin holds at the
            // time.
            GameManager.Instance.isLogin = true;
            SaveLoadManager.SaveLoginState();
            GameManager.Instance.transitionController.PlayCloseTransition(true, 0.5f, () =>
            {
                gameObject.SetActive(false);
                GameManager.Instance.transitionController.PlayOpenTransition(true, 0.5f, null);
            });
        }, (value) =>
        {
            if (!isWaitingResponse) return;

            btnLogin.interactable = true;
            isWaitingResponse = false;

            StopCoroutine(timeoutWorker);
            timeoutWorker = null;

            ShowInfoText(value);
            // Restarts the fade timer so a new message gets its full display time instead of what
            // remains of an earlier one.
            StopCoroutine(textFadeWorker);
            textFadeWorker = TextFadeHandler();
            StartCoroutine(textFadeWorker);
        });
    }

    IEnumerator TimeoutHandler()
    {
        yield return new WaitForSeconds(timeoutConection);

        // The response arrived during the wait, so there is nothing left to do.
        if (!isWaitingResponse)
            yield break;

        if (isWaitingResponse)
        {
            btnLogin.interactable = true;
            isWaitingResponse = false;
            ShowInfoText("Connection timeout");
            StopCoroutine(textFadeWorker);
            textFadeWorker = null;

            yield return null;
            
            textFadeWorker = TextFadeHandler();
            StartCoroutine(textFadeWorker);
        }
    }

    IEnumerator TextFadeHandler()
    {
        yield return new WaitForSeconds(timeTextToFade);

        ShowInfoText(string.Empty);
    }

    /// <summary>
    /// An empty string both blanks and hides the label; TextFadeHandler relies on this to clear the
    /// message.
    /// </summary>
    void ShowInfoText(string info)
    {
        txtInfo.text = info;
        txtInfo.gameObject.SetActive(info.Length > 0);
    }
}
