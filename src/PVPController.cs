/*
 * Runs one PvP match as a chain of states. Setting Waiting moves straight on to PreFight, which
 * spawns both fighters from DataManager data and plays their entrances. A timed camera follow and
 * a forward run lead to Start, where both sides begin shooting after a camera cross-fade. End is
 * set by a dying PVPPlayer. It sends the outcome to the server, and the reply adds coins and opens
 * the result panel. PVPPlayer reads the static instance set in Awake, so the scene relies on a
 * single controller.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class PVPController : MonoBehaviour {
    bool alreadyEnd = false;
	public PVPResult resultManager;
	public Transform[] viewPoints;
	public Transform manPoint, oppPoint; 
	public GameObject[] allMan;
	public CameraController mCController;
    /// <summary>
    /// Holds 1 when the main player won and 0 when they lost. PVPPlayer.End writes it before it
    /// sets State to End. It then becomes the win flag for EndPVP and the panel index for
    /// PVPResult.ShowResult.
    /// </summary>
    public int gameresult = 0;
	PVPPlayer manPlayer, oppPlayer;
    public static PVPController instance;
	private PvPState _state;

    public PvPState State
    {
        get { return _state; }
        set 
		{
			// Only a real change runs a state's step, so assigning the current state again does
			// nothing. End is the only state that forwards gameresult.
			if (value != _state)
            {
                _state = value;
				
				if(_state != PvPState.End){
					SetState(_state);
				}else{
					SetState(_state, gameresult);
				}
            }
        }
    }
	
	void Awake(){
		instance = this;
		State = PvPState.Waiting;
	}
	
	/// <summary>
	/// The default result only matters for End, and the State setter always passes gameresult
	/// explicitly in that case.
	/// </summary>
	private void SetState(PvPState state, int result = 1){
		switch(state){
		case PvPState.Waiting:
			// This assigns through the setter again, so PreFight's step runs inside this call.
			instance.State = (PvPState.PreFight);
			break;
		case PvPState.PreFight:
			// Must come first, because manPlayer and oppPlayer are null until InitPeopleAndGun
			// assigns them.
			InitPeopleAndGun();
			mCController.SetPosition(viewPoints[0]);
			manPlayer.RoleEnter();
			oppPlayer.RoleEnter();
			StartCoroutine(PreFight());
			break;
		case PvPState.Start:	
			// StartShoot is handed to the camera as the callback for this cross-fade to the third
			// view point.
			mCController.CrossFadePosition(viewPoints[2], new Callback(StartShoot), 0.06f,0);
			break;
        case PvPState.End:
            EndPVP(result == 1);
            break;
		}
	}
	
	private IEnumerator PreFight(){
		yield return new WaitForSeconds(1.5f);
		// After the 1.5 s entrance pause, the camera follows the main player from the second view
		// point, with StartRun as the callback.
		mCController.FollowTarget(viewPoints[1], manPlayer.transform, new Callback(StartRun),0.12f);
	}

    //Give every thing a striight run to opponent, during this period, shooting is not allowed
	public void StartRun(){
		manPlayer.Run();
		oppPlayer.Run();
		StartCoroutine(LetPlayerStand());
	}
	
	public void StartWait(){
		manPlayer.Wait();
		oppPlayer.Wait();
		State = (PvPState.Start);
	}
	
	/// <summary>
	/// The run lasts 1.2 s; at PVPPlayer's 3 units/s that is about 3.6 units forward. The camera
	/// follow is then released and StartWait moves the match to Start.
	/// </summary>
	private IEnumerator LetPlayerStand(){
		yield return new WaitForSeconds(1.2f);
		mCController.FinishFollow();
		StartWait();
	}
	
	public void StartShoot(){
		manPlayer.StartShoot();
		oppPlayer.StartShoot();
	}
	
	public void WinAndBack(){
        Back2Menu();
	}
	
	public void LostAndBack(){
        Back2Menu();
    }

    /// <summary>
    /// Reports the result to the server. The opponent uid and fight pwd were stored in Guider when
    /// PvpManager started the fight; isWin is sent as 1 or 0.
    /// </summary>
    public void EndPVP(bool win) {
        JsonData send = new JsonData();
        send["cmd"] = "singlePvp";
        send["method"] = "end";
        send["fid"] = Guider.OppUid;
        send["isWin"] = win ? 1 : 0;
        send["pwd"] = Guider.opppwd;
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(send, ParseEndPVP);
    }
    /// <summary>
    /// Clears both fighters' DataManager data and marks the PVP page in Guider before loading the
    /// main menu scene.
    /// </summary>
    public void Back2Menu() {
        Guider.game = PageController.PVP;
        DataManager.playerData = null;
        DataManager.opponentData = null;
        Application.LoadLevel("MainMenu3D");
    }
    /// <summary>
    /// A null reply is treated as a network failure. When ret is 0, the coin change and new rank
    /// are read from the reply, the coins are added to the player's total, and the result panel is
    /// shown. Any other ret is shown as a tip.
    /// </summary>
    public void ParseEndPVP(string result) {
        if (result == null) {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            return;
        }
        JsonData data = LitJson.JsonMapper.ToObject(result);
        int status = (int)data["ret"];
        if (status == 0) {
            int nit = (int)data["consum"]["coins"];

            int nrank = (int)data["body"]["new_rank"];
            InitData.instance.playerDatas.coins += nit;
            resultManager.ShowResult(gameresult, nrank, nit);
        }
        else {
            CommonUtils.ShowTips(status);
        }
    }



	private void InitPeopleAndGun(){
		DataManager.RoleData playerdata =  DataManager.playerData;
		DataManager.RoleData opponentdata =  DataManager.opponentData;
		
		// modelid indexes allMan. SetGun must run before PVPPlayer is looked up, because it also
		// sets the player's bullet spawn point and the gun's flash. GetComponentInParent also
		// checks the spawned object itself.
		GameObject manObj = Instantiate(allMan[playerdata.modelid]) as GameObject;
		manObj.transform.parent = manPoint;
        manObj.transform.localPosition = Vector3.zero;
        manObj.transform.localEulerAngles = Vector3.zero;
		manObj.transform.localScale = Vector3.one;
		manObj.GetComponent<PlayerMaker>().SetGun(playerdata.gunType, playerdata.gunid);
		manPlayer = manObj.GetComponentInParent<PVPPlayer>();
		
		manPlayer.Shootrate = playerdata.shootRate;
		manPlayer.TotalHP = playerdata.HP;
		manPlayer.Damage = playerdata.Damage;
		
		manPlayer.roleType = PVPPlayer.MAINROLE;
        // The main player's label uses their own account name, while the opponent's label below
        // uses Guider.oppName from the fight request.
        manPlayer.name.text = InitData.instance.playerDatas.m_Name;
        manPlayer.fireLabel.text = MyText.fire + " : " + playerdata.fire;

		
		GameObject oppobj = Instantiate(allMan[opponentdata.modelid]) as GameObject;
		oppobj.transform.parent = oppPoint;
		oppobj.transform.localPosition = Vector3.zero;
        oppobj.transform.localEulerAngles = Vector3.zero;
		oppobj.transform.localScale = Vector3.one;
		oppobj.GetComponent<PlayerMaker>().SetGun(opponentdata.gunType, opponentdata.gunid);
		
		oppPlayer = oppobj.GetComponentInParent<PVPPlayer>();
		oppPlayer.Shootrate = opponentdata.shootRate;
		oppPlayer.TotalHP = opponentdata.HP;
		oppPlayer.Damage = opponentdata.Damage;
		oppPlayer.roleType = PVPPlayer.OPPONENT;
        oppPlayer.name.text = Guider.oppName;
        oppPlayer.fireLabel.text = MyText.fire + " : " + opponentdata.fire;
	}
}
