/*
 * Keeps the mini-game board panels and brings one to the front by NGUI depth. The Mask panel is
 * placed one step below it (49 against 50) so it covers everything else.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using System.Linq;

public class PanelMiniGame : MonoBehaviour {
	
	public static PanelMiniGame Instance;
	public List<UIPanel> MiniGameBoards;
	private int MinDepth;
	public UIPanel Mask;
	private int MarkDepth = 49;
	private int ShowDepth = 50;
	private int FLoatDepth = 50;
	void Awake() {
		Instance = this;	
	}
	public void addChild(UIPanel panel) {
		// MinDepth keeps its default of 0, so added boards start at the back.
		panel.depth = MinDepth;
		MiniGameBoards.Add(panel);
	}
	public void getListBoardMiniGames() {
		foreach(Transform t in transform) {
			MiniGameBoards.Add(t.gameObject.GetComponent<UIPanel>());
		}
	}
	public void showBoard(GameCode code) {
		showMark();
		// First throws if no board has a matching Code, and every panel needs an IGame component.
		UIPanel uiPanel = MiniGameBoards.First(x => x.GetComponent<IGame>().Code == (int)code);
		uiPanel.depth = FLoatDepth;
		Mask.depth = MarkDepth;
	}
	public void showMark() {
		if(Mask != null) {
			Mask.gameObject.SetActive(true);
		}
	}
	public void hideMark() {
		if(Mask != null) {
			Mask.gameObject.SetActive(false);
		}
	}
}
