/*
 * Runs one round of play. A tap fires the current coloured circle from pivotRotation into the free
 * slot that GameLevel picks. When the circle lands, the round ends if no slot has an empty
 * neighbour; otherwise pivotRotation creates a new circle. Rearrange collects circles that moved
 * and waits for GameLevel's delay. It then tests them one at a time until one matches. After that
 * pivotRotation offsets, and when nothing matched it deletes a line and adds a lap scored by the
 * combo. Start subscribes to the pivot's events, sets the swap lock from ad state and keeps HUD
 * buttons disabled for 2.5 seconds. OnDestroy removes the subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CalsaRa;

public class GamePlay : MonoBehaviour
{

    public GameHud gameHud;

    public PivotRotation pivotRotation;

    public GameObject particle;

    private GameLevel _gameLevel;
    public Continue continueScript;

    /// <summary>
    /// Moved circles still waiting for a match test. Rearrange adds them without duplicates and
    /// drops them once tested.
    /// </summary>
    private List<CircleColor> _moved;

    //Discard Object
    public Text discardText;

    //Swap
    public GameObject swapButton;
    private Button swapBtn;
    public GameObject locked;
    public GameObject lockedAd;

    //Button in GameHud
    public GameObject discard;
    public GameObject pause;
    public GameObject swapp;

    /// <summary>
    /// Count of number increases since the last tap. OnClick resets it, BeforeIncreaseNumber raises
    /// it, and Rearrange passes it to AddLap.
    /// </summary>
    private int _currentCombo;
    private int _gameoverCount;

    //Not Core
    private bool purchase = false;
    IAPManager inapp;

    public enum GameOverType
    {
        SlotsFull,
        LapsFinshed,
    }

    void Start()
    {
        //Override default setting
        GameSettings.settings.Default();

        _moved = new List<CircleColor>();
        _gameLevel = GetComponent<GameLevel>();

        // These subscriptions are undone in OnDestroy, so the pivot stops calling into this object
        // once it is destroyed.
        pivotRotation.gameOverEvent += GameOver;
        pivotRotation.gameStartEvent += GameStart;

        // Sets GameSettings.settings.swap, which Update reads every frame to choose which lock
        // icon to show.
        checkUserConfig();

        //Discrad Object
        discardText.text = GameSettings.settings.discard.ToString();

        //disable discard button
		Button discardbtn = this.discard.GetComponent<Button>();
		// The three HUD buttons start disabled and are switched back on by enableButton after the
		// delay given at the end of Start.
		discardbtn.interactable = false;
		
		Button pausebtn = this.pause.GetComponent<Button>();
		pausebtn.interactable = false;

		Button swapbtn = this.swapp.GetComponent<Button>();
		swapbtn.interactable = false;


		// When CoinManager reports no discards, one is added before play starts.
		checkDiscard();

        //on Fade out, enable buttons
        StartCoroutine(enableButton(2.5f));
        
    }

    /// <summary>
    /// Coroutine that waits waitTime seconds of scaled game time, then makes the discard, pause and
    /// swap buttons interactable again.
    /// </summary>
    private IEnumerator enableButton(float waitTime){
    
		yield return new WaitForSeconds(waitTime);

        //enable button
        Button discardbtn = this.discard.GetComponent<Button>();
        discardbtn.interactable = true;

        Button pausebtn = this.pause.GetComponent<Button>();
        pausebtn.interactable = true;

        Button swapbtn = this.swapp.GetComponent<Button>();
        swapbtn.interactable = true;
    
    }

    /// <summary>
    /// Shows at most one lock icon each frame: none while swap is unlocked, locked when a rewarded
    /// ad can be shown, and lockedAd otherwise.
    /// </summary>
    private void Update() {

        discardText.text = GameSettings.settings.discard.ToString();

        if (GameSettings.settings.swap) {
            locked.SetActive(false);
            lockedAd.SetActive(false);
        } else {
            if (AdDisplayer.Instance.CanShowRewardedAd()) {
                locked.SetActive(true);
                lockedAd.SetActive(false);
            } else {
                locked.SetActive(false);
                lockedAd.SetActive(true);
            }

        }
    }

    void OnDestroy()
    {
        pivotRotation.gameOverEvent -= GameOver;
        pivotRotation.gameStartEvent -= GameStart;
    }

    /// <summary>
    /// Lazily yields the objects under the mouse. With no hit it yields the integer 0 once instead,
    /// so each item must be type-checked.
    /// </summary>
    IEnumerable ScreenMouseRay()
    {
        var mousePosition = Input.mousePosition;
        mousePosition.z = Mathf.Infinity;
        Collider2D[] col = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(mousePosition));

        if (col.Length == 0)
        {
            yield return 0;
        }

        foreach (Collider2D c in col)
        {
            yield return c.gameObject;
        }

    }

    /// <summary>
    /// A tap starts a new chain, so the combo count goes back to zero before the current circle is
    /// fired.
    /// </summary>
    public void OnClick()
    {

        _currentCombo = 0;
        Fire(pivotRotation.CurrentCircle);

    }


    /// <summary>
    /// While swap is locked, the tap requests a rewarded ad tagged "swap" instead of swapping.
    /// </summary>
    public void OnSwap()
    {
        GameManager.instance.soundManager.Tap();


        //show AD to unlock it
        if (!(GameSettings.settings.swap)) {
            AdDisplayer.Instance.ShowRewardedAd("swap");
        } else {
            pivotRotation.Swap();
        }
    }


    /// <summary>
    /// Does nothing for a null circle. When GameLevel finds no slot, pivotRotation.notSwap is
    /// called and nothing moves. Otherwise the circle animates to the slot, and its arrival
    /// callback checks for game over before a new circle is created.
    /// </summary>
    public void Fire(CircleColor curr)
    {

        if (curr == null)
        {
            return;
        }

        Circle intersectingCircle = _gameLevel.IntersectingCircleFor(curr);

        if (intersectingCircle == null)
        {
            pivotRotation.notSwap();
            return;
        }

        GameManager.instance.soundManager.PlayEffect("move");
        curr.MoveTo(intersectingCircle, () => {
            if (isGameOver())
            {
                GameOver(GameOverType.SlotsFull);
                return;
            }

            ResetColorCircle();
        });

    }

    public void Rearrange(CircleColor current)
    {
        float delay = 0;
        // Adds the circles GameLevel reports as moved and takes the delay it reports through the
        // out parameter.
        _gameLevel.GetMovedCircles(current, out delay).ForEach(i => {
            if (!_moved.Contains(i)) { _moved.Add(i); }
        });

        LTSeq sequence = LeanTween.sequence(true);
        // Waits the reported delay plus 0.1 seconds before any circle is tested.
        sequence.append(delay + 0.1f);

        bool matched = false;

        // Holds every circle tested in this pass, including the one that matched, so all of them
        // leave _moved. Untested circles stay for a later pass.
        List<CircleColor> del = new List<CircleColor>();
        sequence.append(() => {
            // Stops at the first circle whose CoroutineFindMatch returns true. For example, with
            // three moved circles where the second matches, the first two are tested and removed
            // and the third stays.
            for (int i = 0; i < _moved.Count && !matched; i++)
            {
                matched = _moved[i].CoroutineFindMatch();
                del.Add(_moved[i]);
            }

            if (del.Count > 0) {
                _moved.RemoveAll(i => del.Contains(i));
            }
        });

        sequence.append(pivotRotation.Offset());

        // Only a pass with no match deletes a line and adds a lap.
        sequence.append(() => {
            if (!matched)
            {
                pivotRotation.DeleteLine();
                pivotRotation.AddLap(_currentCombo);
            }
        });
    }

    /// <summary>
    /// Spends one discard through CoinManager and has pivotRotation throw the current circle away.
    /// When none remain, it only sets the purchase flag.
    /// </summary>
    public void Discard() {

        bool isDiscardEmpty = CoinManager.Instance.isDiscardEmpty();

        if (!(isDiscardEmpty)) {
            GameManager.instance.soundManager.Tap();
            CoinManager.Instance.removeDiscard(1);
            pivotRotation.DiscardCircleColor();
        } else {

            if (!purchase) {
                purchase = true;
            }
        }

    }

    public void ResetColorCircle()
    {
        pivotRotation.CreateCircleColor();
    }

    /// <summary>
    /// Adds the circle's number to the score. The first increase after a tap adds 0 to the combo
    /// and each later one adds 1, so three increases in one chain add 0, 1 and 1.
    /// </summary>
    public void BeforeIncreaseNumber(CircleColor circle)
    {
        gameHud.AddScore(circle.number);
        gameHud.AddCombo(_currentCombo == 0 ? 0 : 1);
        _currentCombo++;

    }

    public void MatchFound(CircleColor circle)
    {
        GameManager.instance.soundManager.PlayEffect("combo");
        gameHud.AddRewardLabel(circle.transform, circle.number);
        AddParticle(circle);
    }

    /// <summary>
    /// Spawns the particle prefab at the circle and sets the start colour of the root and of each
    /// direct child to the circle's colour. Each of them needs a ParticleSystem component.
    /// </summary>
    public void AddParticle(CircleColor circle)
    {
        System.Action<Transform> set = (obj) => {
            ParticleSystem.MainModule main = obj.GetComponent<ParticleSystem>().main;
            main.startColor = circle.color;
        };

        GameObject ps = Instantiate(
            particle,
            circle.transform.position,
            Quaternion.identity
        );

        foreach (Transform child in ps.transform)
        {
            set(child);
        }

        set(ps.transform);
    }

    /// <summary>
    /// Scans the slots until one reports an empty neighbour. The loop's update clause tests the
    /// current column before col++, so each slot is checked once. An empty grid counts as game
    /// over.
    /// </summary>
    bool isGameOver() {
        bool result = false;
        for (int rows = 0; rows < _gameLevel.circleList.Count && !result; rows++)
        {
            for (int col = 0; col < _gameLevel.circleList[rows].Count && !result; result = _gameLevel.circleList[rows][col].HasEmptyNeighbor(), col++) { }
        }

        return !result;
    }

    /// <summary>
    /// Both game-over types only cancel through continueScript; the type argument is not read here.
    /// </summary>
    void GameOver(GameOverType type)
    {
        continueScript.OnCancel();
    }

    void GameStart()
    {
    }

    /// <summary>
    /// With ads removed, swap is unlocked and both icons are hidden. Otherwise swap is locked and
    /// the icon is chosen as in Update. newuser runs last, so a first play overrides the lock.
    /// </summary>
    public void checkUserConfig() {

        //check on remove ad or not
        if (AdDisplayer.Instance.isAdRemoved()) {
            locked.SetActive(false);
            lockedAd.SetActive(false);
            GameSettings.settings.swap = true;
        } else {

	        //between show ads or just want to open moment for user to use it
            if (AdDisplayer.Instance.CanShowRewardedAd()) {
                locked.SetActive(true);
                lockedAd.SetActive(false);
            } else {
                locked.SetActive(false);
                lockedAd.SetActive(true);
            }

            GameSettings.settings.swap = false;
        } 

        newuser();
    }

    /// <summary>
    /// When playcount is zero, grants three discards, hides the locked icon and unlocks swap.
    /// </summary>
    public void newuser() {

        //checking new user
        if (GameSettings.settings.playcount == 0) {
            CoinManager.Instance.addDiscard(3);
            locked.SetActive(false);
            GameSettings.settings.swap = true;
        }

    }

    public void checkDiscard() {


        if (CoinManager.Instance.isDiscardEmpty()) {
            CoinManager.Instance.addDiscard(1);
        }
    }

    public void ContinueGame() {
        pivotRotation.ContinuePlay();
    }

}
