/*
 * Shows a guide board loaded from a localized texture and keeps it 1 unit in front of the main
 * camera, turned to face it. When the board's mesh is off-screen, a Hand object is placed in front
 * of the camera and mirrored toward the side the board is on. TweenOpen and TweenClose animate the
 * board in and out by scaling it. TweenOpen can also send a click to every other sibling Board and
 * close ConfigControl or RankControl, depending on the case number.
 */
using CALMENO;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class Board : MonoBehaviour
{
    public GameObject Hand;
    public GameObject QuestionMark;

    private MeshRenderer mr;
    private Image image;
    private Texture2D m_texture2D;

    /// <summary>
    /// Board object names listed here load their image unprefixed; every other name gets the
    /// language prefix.
    /// </summary>
    private static readonly List<string> names = new List<string> { "Egg", "Shop", "Platform", "Chest" };

    private void Awake()
    {
        // In the battle procedure the sprite is swapped for a 5x3 Canvas with an Image, so that
        // Start's GetComponent<Image> finds a UI image to fill.
        if (GameEntry.GetComponent<ProcedureComponent>().CurrentProcedure is ProcedureBattle)
        {
            Destroy(GetComponent<SpriteRenderer>());
            var canvas = gameObject.AddComponent<Canvas>();
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(5, 3);
            gameObject.AddComponent<Image>();
        }
    }

    void Start()
    {
        image = GetComponent<Image>();
        mr = GetComponentInChildren<MeshRenderer>();

        // Boards start hidden in the main procedure until TweenOpen activates them.
        if (GameEntry.GetComponent<ProcedureComponent>().CurrentProcedure is ProcedureMain)
        {
            gameObject.SetActive(false);
        }

        var language = GameEntry.GetComponent<LocalizationComponent>().Language;
        // Example: a board named "Tips" in English loads "Assets/UI/Guide/1Tips.jpg", while
        // "Chest" loads "Assets/UI/Guide/Chest.jpg" in any language.
        var assetName = names.Contains(this.name) ? this.name : getAssetNamePrefix(language) + this.name;
        GameEntry.GetComponent<ResourceComponent>().LoadAsset("Assets/UI/Guide/" + assetName + ".jpg", new GameFramework.Resource.LoadAssetCallbacks((name, asset, duration, userData) =>
        {
            m_texture2D = asset as Texture2D;
            // The sprite spans the whole texture with its pivot at the centre.
            image.sprite = Sprite.Create(m_texture2D, new Rect(0, 0, m_texture2D.width, m_texture2D.height), Vector2.one * 0.5f);
        }));
    }

    /// <summary>
    /// Returns the prefix as a number that is concatenated into the asset name: 0 for Simplified
    /// Chinese, 1 for English and -1 for any other language.
    /// </summary>
    int getAssetNamePrefix(GameFramework.Localization.Language language)
    {
        switch (language)
        {
            case GameFramework.Localization.Language.ChineseSimplified: return 0;
            case GameFramework.Localization.Language.English: return 1;
            default: return -1;
        }
    }

    void Update()
    {
        transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1;
        transform.LookAt(Camera.main.transform);

        // Boards with no Hand assigned only follow the camera.
        if (!Hand) return;
        if (mr.isVisible)
        {
            Hand.SetActive(false);
        }
        else
        {
            // The sign of the cross product's y component tells which side of the view the board
            // lies on; for a board to the right, y is positive and scale.x stays 1, otherwise the
            // hand is mirrored with -1.
            var cross = Vector3.Cross(Camera.main.transform.forward, transform.position - Camera.main.transform.position);
            var scale = Hand.transform.localScale;
            scale.x = cross.y < 0 ? -1 : 1;
            Hand.transform.localScale = scale;
            Hand.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 0.8f;
            Hand.transform.LookAt(Camera.main.transform);
            // LookAt points the hand's forward axis at the camera, so a 180 degree turn makes its
            // front face the viewer.
            Hand.transform.Rotate(Vector3.up * 180);
            Hand.SetActive(true);
        }
    }

    void OnDisable()
    {
        // The hand is hidden along with the board so it does not linger while the board is
        // inactive.
        if (!Hand) return;
        Hand.SetActive(false);
    }

    void OnDestroy()
    {
        // Returns the texture loaded in Start to the resource component.
        GameEntry.GetComponent<ResourceComponent>().Recycle(m_texture2D);
    }

    public void TweenOpen(int i)
    {
        // Any value other than 5 first sends a simulated pointer click to each other Board under
        // the same parent.
        if (i != 5)
        {
            var cs = transform.parent.GetComponentsInChildren<Board>();
            for (int j = 0; j < cs.Length; j++)
            {
                if (cs[j] != this)
                    ExecuteEvents.Execute(cs[j].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
        }
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click);
        // The board is shrunk before activation so the tween grows it from almost nothing; the
        // negative x scale keeps it mirrored, then it settles at 0.17.
        transform.localScale = Vector3.one * 0.01f;
        gameObject.SetActive(true);
        transform.DOScale(new Vector3(-0.3f, 0.3f, 0.3f), 0.2f).OnComplete            (
            () => transform.DOScale(new Vector3(-0.17f, 0.17f, 0.17f), 0.1f)
            );

        // Cases 1 and 3 close ConfigControl only in ZooState or ShopState; cases 2 and 4 always
        // close RankControl and also close ConfigControl in IslandState. Other values only
        // animate.
        switch (i)
        {
            case 1:
                if (GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>().CurrentState is ZooState)
                {
                    ConfigControl.Instance.Close();
                }
                return;
            case 2:
                RankControl.Instance.Close();
                if (GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>().CurrentState is IslandState)
                {
                    ConfigControl.Instance.Close();
                }
                return;
            case 3:
                if (GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>().CurrentState is ShopState)
                {
                    ConfigControl.Instance.Close();
                }
                return;
            case 4:
                RankControl.Instance.Close();
                if (GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>().CurrentState is IslandState)
                {
                    ConfigControl.Instance.Close();
                }
                return;
        }
    }
    /// <summary>
    /// Reverses TweenOpen: it shows the question mark and shrinks the board over 0.2 s, then
    /// deactivates it once the tween completes.
    /// </summary>
    public void TweenClose(bool isChest)
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click);
        QuestionMark.SetActive(true);
        transform.localScale = new Vector3(-0.17f, 0.17f, 0.17f);
        transform.DOScale(new Vector3(-0.01f, 0.01f, 0.01f), 0.2f).OnComplete
            (
            () => gameObject.SetActive(false)
            );
        if (isChest)
        {
            // Passing true also asks the scene's Tutorial to close its chest.
            FindObjectOfType<Tutorial>().CloseChest();
        }
    }
}
