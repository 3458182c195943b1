/*
 * Drives the player character: Update reads ControlFreak2 and keyboard input into held-key flags,
 * then starts jump coroutines that apply an upward impulse, lock that move for a while, and add
 * score based on OnTrack. A stopped state (Amstopped) is toggled here and by EndMatt; while
 * stopped, FixedUpdate plays stop animations and Update slowly restores Health. When Health
 * reaches zero, the score is reported to a leaderboard if the user is signed in, and scene 0 is
 * loaded. Health, Score, OnTrack and the move counters are static, so they are shared with other
 * scripts and outlive this instance.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
public class GiveForce : MonoBehaviour
{
	public GameObject ShowDeadMenu;
    /// <summary>
    /// Each contact point of a collision with a "Block" object lowers Health; GiveSlowHealth raises
    /// it while stopped. Start does not reset Health.
    /// </summary>
    public static float Health = 100;
    public static float Score = 0;
    public Text UIText;
    Animator anim;
    int counter;


    /// <summary>
    /// Read after each move's lock ends to pick the larger or smaller score award; EndMatt sets it
    /// to false.
    /// </summary>
    public static bool OnTrack;

    /// <summary>
    /// Each jump coroutine runs only while its counter is at or below its limit (10, or 40 for
    /// whipCNT); SetIDLE sets them to 7 and 20 when stopping.
    /// </summary>
    public static int doubletwistCNT;
    public static int doublestraightCNT;
    public static int tripleCNT;
    public static int whipCNT;
    public static bool Amstopped;
   
    /// <summary>
    /// Set on key down and cleared on key up in Update, so each one means "key is held".
    /// </summary>
    public bool SpaceD, SpaceX, SpaceC, SpaceZ, LeftC;
    public GameObject ButtomStart, ButtomStop;
   
    static Action<bool> fh;
    bool cando=true;
    public bool CanGiveHealthAgain = true;
    public void SignInCallback(bool success)
    {
    }

    /// <summary>
    /// Holds cando false for 4.82 s so that FixedUpdate does not restart "StopWalk 0" while it
    /// plays.
    /// </summary>
    IEnumerator WaitUntilCanWalkAgain() {
        cando = false;
        anim.Play("StopWalk 0");
        yield return new WaitForSeconds(4.82f);
        cando = true;
    }

    void FixedUpdate() {

        if (Amstopped) {

            float horizontal = ControlFreak2.CF2Input.GetAxis("Horizontal");
            float vertical = ControlFreak2.CF2Input.GetAxis("Vertical");

            // With movement input while cando is false, neither branch runs, because the idle
            // branch needs both axes at zero.
            if (cando && Amstopped && (vertical != 0 || horizontal != 0)) {
                StartCoroutine(WaitUntilCanWalkAgain());
            }
            else if (Amstopped && vertical == 0 && horizontal == 0) {
                anim.Play("StopIdle 0");
            }
        }


    }

    void Start()
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        Social.localUser.Authenticate((bool success) =>
        {
        });
        ButtomStart.SetActive(false);
        ButtomStop.SetActive(true);
		ShowDeadMenu.SetActive (false);
        // Must be cached here because FixedUpdate, Update and the coroutines all call anim.
        anim = this.GetComponent<Animator>();
        GiveForce.Score = 0;
        UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
    }

    void LateUpdate()
    {
        // The counter never resets, so from the 41st frame on the label is rewritten every frame.
        counter++;
        if (counter > 40)
        {
            UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
        }
    }

    void OnCollisionEnter(Collision collision) {
        // The loop runs once per contact point. For example, a Block hit with 4 contacts costs 0.4
        // Health and adds 4 to Score. The label is written before Score grows, so it lags until
        // LateUpdate refreshes it.
        foreach (ContactPoint contact in collision.contacts) {
            if (collision.gameObject.name.Contains("Block")) {
                GiveForce.Health -= 0.1f;

                UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
                GiveForce.Score += 1;
            }
        }

    }

    IEnumerator DoJump(float delay)
    {
        // The condition is checked before the delay, so a key released during the delay still gets
        // the jump.
        if (!GiveForce.Amstopped && SpaceD == true && whipCNT <= 40)
        {
            yield return new WaitForSeconds(delay);
          
            this.GetComponent<Rigidbody>().AddForce(0, 4f, 0, ForceMode.Impulse);
            if (OnTrack)
            {
                GiveForce.Score += 5;
            }
            else if (OnTrack == false)
            {
                GiveForce.Score += 1;
            }
            UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
            whipCNT += 1;

        }
    }

    IEnumerator WaitManJump() {
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Adds the impulse at once, then blocks canDoSpace for 0.509 s.
    /// </summary>
    IEnumerator WaitABit()
    { this.GetComponent<Rigidbody>().AddForce(0, 4f, 0, ForceMode.Impulse);
        canDoSpace = false;
        yield return new WaitForSeconds(0.509f);
        canDoSpace = true;
    }

    public bool canDoSpace = true;

    IEnumerator WaitABitDOUB()
    {
        // Runs only while doublestraightCNT is at most 10. Points are added after the 2.5 second
        // lock, so OnTrack is read at that time: 50 on track, 10 off.
        if (!GiveForce.Amstopped && doublestraightCNT <= 10)
        {
	        
            // The impulse is applied right away. canDoX stays false for 2.5 s, which keeps Update
            // from starting another straight double while a key is held.
            this.GetComponent<Rigidbody>().AddForce(0, 8f, 0, ForceMode.Impulse);
            canDoX = false;
            yield return new WaitForSeconds(2.5f);
            canDoX = true;
            if (OnTrack)
            {
                GiveForce.Score += 50;
            }
            else if (OnTrack == false)
            {
                GiveForce.Score += 10;
            }
            UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
            // The counter grows only after the lock. Starting from 7, the checks pass at 7, 8, 9
            // and 10, which gives four more uses.
            doublestraightCNT += 1;

        }
    }

    IEnumerator WaitABitDOUBZ()
    {
        if (!GiveForce.Amstopped && GiveForce.tripleCNT <= 10)
        {
            // This is the strongest move: a 12-unit impulse, worth 100 on track or 15 off. It is
            // guarded by canDoZ and tripleCNT.
            this.GetComponent<Rigidbody>().AddForce(0, 12f, 0, ForceMode.Impulse);
            canDoZ = false;
            yield return new WaitForSeconds(2.5f);
            canDoZ = true;
            if (OnTrack)
            {
                GiveForce.Score += 100;
            }
            else if (OnTrack == false)
            {
                GiveForce.Score += 15;
            }
            UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
            GiveForce.tripleCNT += 1;

        }
        
    }
	IEnumerator WaitMan()
	{
		
		yield return new WaitForSeconds (2.5f);
	}

    IEnumerator WaitABitDOUBC()
    {
        if (!GiveForce.Amstopped && doubletwistCNT <= 10)
        {
            // Same as the straight double (8-unit impulse, 50 or 10 points), but it also plays the
            // twist animation. It is guarded by canDoC and doubletwistCNT.
            anim.Play("BHS_Double_Fulltwist");
            this.GetComponent<Rigidbody>().AddForce(0, 8f, 0, ForceMode.Impulse);
            canDoC = false;
            yield return new WaitForSeconds(2.5f);
            canDoC = true;
            if (OnTrack)
            {
                GiveForce.Score += 50;
            }
            else if (OnTrack == false)
            {
                GiveForce.Score += 10;
            }
            UIText.text = "Score = " + Score + " Health: " + Math.Round(Health);
            doubletwistCNT += 1;

        }
    }
    public bool canDoX = true;
    public bool canDoC = true;
    public bool canDoZ = true;
    public bool canDoCTRL = true;
    void SetIDLE()
    {
        // The toggle is ignored while any X, C or Z move is still locked, so stopping cannot
        // happen partway through one of those jumps.
        if (canDoZ == true && canDoX == true && canDoC == true)
        {
            if (!GiveForce.Amstopped)
            {
                ButtomStart.SetActive(true);
                ButtomStop.SetActive(false);
                anim.Play("StopRun");
                GiveForce.Amstopped = true;
                // Stopping sets the counters back so that each double and triple move has four
                // uses left and the whip has 21.
                doubletwistCNT = 7;
                doublestraightCNT = 7;
                tripleCNT = 7;
                whipCNT = 20;
            }
            else if (GiveForce.Amstopped == true)
            {
                ButtomStart.SetActive(false);
                ButtomStop.SetActive(true);
                anim.Play("HumanoidWalk 0 0");
                GiveForce.Amstopped = false;
            }
        }
    }

    void SetDefaultState()
    {
        anim.Play("BHS_3_Backsault");
    }

	void SpeedGive()
	{
		anim.SetFloat ("speed", 2f);
	}

	void NormalSpeed()
	{
		anim.SetFloat ("speed", 1f);
	}
    IEnumerator EndWait()
    {
        try
        {

            // Any exception from the report call is caught and logged, so the wait and the scene
            // reload still happen.
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
                Social.ReportScore(Convert.ToInt64(Score), "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
                {
                });
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        yield return new WaitForSeconds(2f);

        Application.LoadLevel(0);
    }

    /// <summary>
    /// Adds 0.25 Health every 2 s while stopped and below 99. For example, 98.9 rises to 99.15 and
    /// then stops growing.
    /// </summary>
    IEnumerator GiveSlowHealth() {
        if (Amstopped) {
            CanGiveHealthAgain = false;
            if (Health < 99) {
                Health += 0.25f;
            }
            yield return new WaitForSeconds(2f);
            CanGiveHealthAgain = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // CanGiveHealthAgain stays false for the whole 2 s wait, so only one regeneration
        // coroutine runs at a time.
        if (Amstopped && CanGiveHealthAgain) {
            StartCoroutine(GiveSlowHealth());
        }

        if (GiveForce.Health <= 0)
        {
			ShowDeadMenu.SetActive(true);
            anim.Play("StopRun");
            StartCoroutine(EndWait());


        }
        // Key mapping: Space sets SpaceD, B sets SpaceX, N sets SpaceZ and M sets SpaceC. V
        // toggles the stop, L loads scene 1 and Y loads scene 0.
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Space))
        {
            SpaceD = true;
        }
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.Space))
        {
            SpaceD = false;
        }
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.B))
        {

            SpaceX = true;
        }
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.B))
        {

            SpaceX = false;
        }

        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.N))
        {

            SpaceZ = true;
        }
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.N))
        {

            SpaceZ = false;
        }
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.M))
        {

            SpaceC = true;
        }
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.M))
        {

            SpaceC = false;
        }

        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.V))
        {

            SetIDLE();
        }


        // LeftControl is read through Unity's Input rather than ControlFreak2. It doubles the
        // animator's "speed" while held and sets it back to 1 on release.
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {


            LeftC = true;
            SpeedGive();

        }
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {


            LeftC = false;
            NormalSpeed();
        }
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.L))
        {
            Application.LoadLevel(1);
        }

        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Y))
        {
            Application.LoadLevel(0);
        }


        // A move starts only when its key is the only one held among B, M and N. The return skips
        // the later checks for this frame. While the key stays held, the move restarts as soon as
        // its lock ends.
        if (SpaceZ == false && SpaceC == false && canDoX == true && SpaceX == true)
        {
            StartCoroutine(WaitABitDOUB());
            return;
        }
        if (SpaceZ == false && SpaceX == false && canDoC == true && SpaceC == true)
        {
            StartCoroutine(WaitABitDOUBC());
            return;
        }
        if (SpaceX == false && SpaceC == false && canDoZ == true && SpaceZ == true)
        {
            StartCoroutine(WaitABitDOUBZ());
            return;
        }

        // This is reached only when no move started this frame, and it reapplies the doubled speed
        // every frame while LeftControl is held.
        if (LeftC == true)
        {
			

            SpeedGive();
        }
	}

}
