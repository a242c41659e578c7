/*
 * Shows one photo entry in the menu list. Initialize copies the content's name to the label and
 * enables the button only when the content is unlocked. A click stores the content as the game
 * manager's selection, plays a sound and loads the photo scene, unless a transition is running or
 * actions are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoListController : MonoBehaviour
{
    GameManager gameManager;
    [SerializeField] Text txtName;
    [SerializeField] Button btnPhoto;

    PhotoListData.PhotoListContent photoContent;

    /// <summary>
    /// Whether the photo's button can be pressed (its interactable flag).
    /// </summary>
    public bool ButtonEnabled
    {
        get => btnPhoto.interactable;
        set
        {
            // The button is written only when the value actually changes.
            if (btnPhoto.interactable != value)
                btnPhoto.interactable = value;
        }
    }

    void Awake()
    {
        gameManager = GameManager.Instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        btnPhoto.onClick.AddListener(OnBtnPhotoClick);
    }

    public void Initialize(PhotoListData.PhotoListContent photoListContent)
    {
        photoContent = photoListContent;
        txtName.text = photoListContent.Name;
        ButtonEnabled = photoListContent.isUnlocked;
    }

    void OnBtnPhotoClick()
    {
        if (gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled) return;

        // The selection is stored before the scene load is requested.
        gameManager.selectedPhotoContent = photoContent;
        gameManager.sfxPlayer.playSFX();
        if (gameManager.LoadScene(SceneRegistered.PHOTO)) { }
    }
}
