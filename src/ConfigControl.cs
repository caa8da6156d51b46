/*
 * Root of the configuration screen. It owns the state machine shared by the card panels, exposes
 * the main, pet and card panels, and opens or closes the whole screen with a scale tween. Start
 * creates the machine in the zoo state and hides the screen. TweenOpen then adjusts guide and
 * question-mark children according to the current state. Close folds both lists before shrinking
 * and deactivating the screen.
 */
using DG.Tweening;
using FairyGUI;
using GameFramework.Event;
using GameFramework.Fsm;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameFramework.Runtime;
using Vector3 = UnityEngine.Vector3;

public class ConfigControl : MonoBehaviour {

    ConfigMain config;

    IFsm<ConfigControl> iFsm;

    PetList pet;

    CardList card;

    Transform guide;
    Transform questionMarks;


    public ConfigMain Config
    {
        get { return config; }
    }

    public PetList Pet
    {
        get { return pet; }
    }

    public CardList Card
    {
        get { return card; }
    }

    private static ConfigControl instance;

    /// <summary>
    /// Set in Awake. The card list reads the selected pet through it.
    /// </summary>
    public static ConfigControl Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start () {
        // Card UI code fetches this machine with GetFsm<ConfigControl>, and OnDestroy releases it.
        iFsm =GameEntry.GetComponent<FsmComponent>().CreateFsm(this, new FsmState<ConfigControl>[] { new ZooState(), new IslandState() , new ShopState() });
        config = (transform.FindChild("ConfigMain").GetComponent<UIPanel>()).ui as ConfigMain;
        pet = (transform.FindChild("ConfigPet").GetComponent<UIPanel>()).ui as PetList;
        card = (transform.FindChild("ConfigCard").GetComponent<UIPanel>()).ui as CardList;
        iFsm.Start<ZooState>();
        // The screen starts hidden; the remaining lines of Start still run after deactivation.
        gameObject.SetActive(false);

        guide = GameObject.Find("Guide").transform;
        questionMarks= GameObject.Find("QuestionMarks").transform;

        // Both colliders start off, matching the folded lists. The card list turns its own
        // collider on when unfolded.
        pet.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
        card.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
    }

    void OnDestroy()
    {
        GameEntry.GetComponent<FsmComponent>().DestroyFsm(iFsm);
    }

    public void TweenOpen()
    {
        // Only an inactive screen is opened, so repeated calls do not restart the tween.
        if (!gameObject.activeSelf)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.ui_open, null);
            transform.localScale = Vector3.one * 0.01f;
            gameObject.SetActive(true);
            transform.DOScale(1, 0.3f);


            // Each state hides one or two guide children and shows question-mark children by fixed
            // child index. The order of children under Guide and QuestionMarks must therefore not
            // change.
            if(iFsm.CurrentState is ZooState)
            {
                guide.transform.GetChild(6).gameObject.SetActive(false);
                questionMarks.transform.GetChild(3).gameObject.SetActive(true);

            }
            if (iFsm.CurrentState is IslandState)
            {
                guide.transform.GetChild(5).gameObject.SetActive(false);
                questionMarks.transform.GetChild(4).gameObject.SetActive(true);
                guide.transform.GetChild(4).gameObject.SetActive(false);
                questionMarks.transform.GetChild(2).gameObject.SetActive(true);
            }

            if (iFsm.CurrentState is ShopState)
            {
                guide.transform.GetChild(2).gameObject.SetActive(false);
                questionMarks.transform.GetChild(6).gameObject.SetActive(true);
            }

        }
    }


    public void Close()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.ui_close, null);

        GameEntry.GetComponent<EventComponent>().Fire(this, new IslandUICloseEventArgs());
        pet.Fold();
        card.Fold();
        // Shrinking starts 0.3 seconds later. The object is deactivated only when the 0.2 second
        // shrink completes, so a TweenOpen before then finds it active and does nothing.
        StartCoroutine(delay());

    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.3f);
        transform.DOScale(0.01f, 0.2f).OnComplete(() => {
            gameObject.SetActive(false);
        });

    }


    public void UpdateCardList()
    {
        card.UpdateList();
    }



    public void SwitchPet()
    {
        pet.Switch();
    }

    public void SwitchCard()
    {
        card.Switch();
    }



}
