/*
 * Runs the main menu scene. It registers itself with the game manager, rebuilds the photo list
 * from the manager's used photo data, then wires the buttons and plays the opening transition,
 * which enables actions when it ends. Every button handler first checks that no transition is
 * running and that actions are enabled. It then disables actions until its work finishes, so taps
 * during a transition are dropped. The main menu and photo list are swapped inside a close
 * transition's callback, while scan and selfie hand off to a scene load. menuState records the
 * visible panel for the back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    GameManager gameManager;
    [SerializeField] Button btnScan;
    [SerializeField] Button btnPhoto;
    [SerializeField] Button btnSelfie;
    [SerializeField] Button btnBackFromPhoto;
    [SerializeField] RectTransform rtransMainMenu;
    [SerializeField] RectTransform rtransPhotoList;
    [SerializeField] RectTransform rtransPhotoListHolder;
    [SerializeField] private float rotationSpeed = 5f;
    [SerializeField] PhotoListController photoListControllerPrefab;
    /// <summary>
    /// Defaults to MAIN, the first enum value, which matches the panels Start shows.
    /// </summary>
    MenuState menuState;
    /// <summary>
    /// The capacity of 20 only preallocates; the list grows if there are more entries.
    /// </summary>
    List<PhotoListController> photoListControllerList = new List<PhotoListController>(20);

    float currentTargetRotZ = 0f;
    float prevTargetRotZ = 0f;
    bool isRotatingIcon = false;
    float alphaRotation = 0f;

    void Awake()
    {
        gameManager = GameManager.Instance;
        gameManager.menuController = this;
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        gameManager.currentScene = SceneRegistered.MENU;

        rtransMainMenu.gameObject.SetActive(true);
        rtransPhotoList.gameObject.SetActive(false);

        // Destroy is deferred to the end of the frame, so yielding once per child lets childCount
        // drop before the next check.
        while (rtransPhotoListHolder.childCount > 0)
        {
            Destroy(rtransPhotoListHolder.GetChild(0).gameObject, 0f);
            yield return null;
        }

        // Listeners are added only after the list is built and a further second has passed, so
        // button taps before then do nothing.
        yield return StartCoroutine(InitializePhotoList());

        yield return new WaitForSeconds(1f);

        btnScan.onClick.AddListener(OnBtnScanClick);
        btnPhoto.onClick.AddListener(OnBtnPhotoClick);
        btnSelfie.onClick.AddListener(OnBtnSelfieClick);
        btnBackFromPhoto.onClick.AddListener(OnBtnBackFromPhotoClick);
        gameManager.transitionController.PlayOpenTransition(true, 0.5f, () =>
        {
            gameManager.isActionEnabled = true;
        });
    }

    IEnumerator InitializePhotoList()
    {
        int max = gameManager.UsedPhotoListData.Length;
        for (int i = 0; i < max; ++i)
        {
            // Entry i is placed at y = 100 + 10·i; for example, the third entry (i = 2) sits at
            // 120.
            Vector3 locPos = new Vector3(0f, 100f + 10f * i, 0f);

            PhotoListController photoListController = Instantiate<PhotoListController>(photoListControllerPrefab, locPos, Quaternion.identity, rtransPhotoListHolder);
            photoListController.Initialize(gameManager.UsedPhotoListData[i]);
            photoListControllerList.Add(photoListController);
            // Yields after each entry, so building N entries takes N frames.
            yield return null;
        }
    }

    void OnBtnScanClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        gameManager.isActionEnabled = false;

        // The result is unused, and isActionEnabled stays false after this call in either case.
        if (gameManager.LoadScene(SceneRegistered.SCAN)) { }
    }

    void OnBtnPhotoClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        gameManager.isActionEnabled = false;
        menuState = MenuState.PHOTO_LIST;

        // The panels are swapped while the close transition covers them, and actions return only
        // once the open transition completes.
        gameManager.transitionController.PlayCloseTransition(false, 0.5f, () =>
        {
            rtransMainMenu.gameObject.SetActive(false);
            rtransPhotoList.gameObject.SetActive(true);
            gameManager.transitionController.PlayOpenTransition(false, 0.5f, () =>
            {
                gameManager.isActionEnabled = true;
            });
        });
    }

    void OnBtnSelfieClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        gameManager.isActionEnabled = false;

        if (gameManager.LoadScene(SceneRegistered.FRAME)) { }
    }

    public void OnBtnBackFromPhotoClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        gameManager.isActionEnabled = false;
        menuState = MenuState.MAIN;

        gameManager.transitionController.PlayCloseTransition(false, 0.5f, () =>
        {
            rtransMainMenu.gameObject.SetActive(true);
            rtransPhotoList.gameObject.SetActive(false);
            gameManager.transitionController.PlayOpenTransition(false, 0.5f, () =>
            {
                gameManager.isActionEnabled = true;
            });
        });
    }

    public void OnBtnQuitClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        gameManager.isActionEnabled = false;

        gameManager.transitionController.PlayCloseTransition(false, 0.5f, () =>
        {
            Application.Quit();
        });
    }

    /// <summary>
    /// Quits from the main menu and returns from the photo list; both paths go through the same
    /// transition and action guards.
    /// </summary>
    public void AndroidBackButtonHandler()
    {
        switch (menuState)
        {
            case MenuState.MAIN:
                OnBtnQuitClick();
                break;
            case MenuState.PHOTO_LIST:
                OnBtnBackFromPhotoClick();
                break;
        }
    }

    enum MenuState
    {
        MAIN, PHOTO_LIST
    }
}
