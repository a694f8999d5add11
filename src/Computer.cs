/*
 * Plays the computer opponent's turn in MULTI: checkAI waits a random 0.5 to 3 seconds of turn
 * time, then aims at the panel's high-number target or a random one and hands the throw to
 * ReplaySystem. The second row's remaining balls and _level decide: with 3 left only levels 3 and
 * 4 aim high, with 2 left levels 2 to 4, and with 1 left levels 1 to 4, so level 0 always aims at
 * random.
 */
using UnityEngine;
using UnityEngine.UI;

public class Computer : MonoBehaviour {

	public int _level;

	/// <summary>
	/// -1 means no delay is drawn yet; it is set back after each throw so every turn draws a fresh
	/// one, and Game.setNextTurn restarts playTime at 0.
	/// </summary>
	private float _throwTime = -1f;
	
	public void checkAI() {

		if (!GameManager.Instance.isComputer) {
			return;
		}

		if (Game.Instance.ballManager.isShootingBall()) {
			return;
		}

		if (Game.Instance._multiPanel == null) {
			return;
		}

		if (_throwTime == -1f) {
			_throwTime = Random.Range(0.5f, 3f);
		}
		if (Game.Instance.playTime < _throwTime) {
			return;
		}
		_throwTime = -1f;

		int leftBall = Game.Instance.ballManager.getLeftBall(1);

		ReplaySystem.Instance.resetThrowInfo();
		ReplaySystem.Instance.resetHitInfo();
		// Any count other than 2 or 3 falls through to aiTurn3.
		switch (leftBall) {
		case 1:
		default:			
			aiTurn3();
			break;
		case 2:
			aiTurn2();
			break;
		case 3:
			aiTurn1();			
			break;
		}		
	}


	/// <summary>
	/// Both target methods set power 5 and isDown, start at the next ball's position and end at the
	/// target's, then replay; with no ball left they return before filling ReplaySystem.
	/// </summary>
	public void setHighTarget() {
		int targetIdx = Game.Instance._multiPanel.getHighNumberIndex();
		int ballIdx = Game.Instance.ballManager.getNextBallIndex(1);
		if (ballIdx < 0) {
			return;
		}
		ReplaySystem.Instance._ballIndex = ballIdx;
		ReplaySystem.Instance._targetIndex.Add(targetIdx);
		ReplaySystem.Instance._power = 5;
		ReplaySystem.Instance._isDown = true;
		ReplaySystem.Instance._startPos = Game.Instance.ballManager.getTargetPos(1, ballIdx);
		ReplaySystem.Instance._endPos = Game.Instance._multiPanel.getTargetPos(targetIdx);
		ReplaySystem.Instance.replay();
	}

	public void setRandomTarget() {
		int targetIdx = Game.Instance._multiPanel.getRandomNumberIndex();
		int ballIdx = Game.Instance.ballManager.getNextBallIndex(1);
		if (ballIdx < 0) {
			return;
		}
		ReplaySystem.Instance._ballIndex = ballIdx;
		ReplaySystem.Instance._targetIndex.Add(targetIdx);
		ReplaySystem.Instance._power = 5;
		ReplaySystem.Instance._isDown = true;
		ReplaySystem.Instance._startPos = Game.Instance.ballManager.getTargetPos(1, ballIdx);
		ReplaySystem.Instance._endPos = Game.Instance._multiPanel.getTargetPos(targetIdx);
		ReplaySystem.Instance.replay();
	}

	public void aiTurn1() {
		bool isHighChance = true; 
		switch (_level) {
		case 0:
		case 1:
		case 2:
		default:
			isHighChance = false;
			break;
		case 3:
		case 4:
			break;
		}

		if (isHighChance) {
			setHighTarget();
		}else {
			setRandomTarget();
		}
	}

	public void aiTurn2() {
		bool isHighChance = true;
		switch (_level) {
		case 0:
		case 1:
		default:
			isHighChance = false;
			break;
		case 2:
		case 3:
		case 4:
			break;
		}

		if (isHighChance) {
			setHighTarget();
		}else {
			setRandomTarget();
		}
	}

	public void aiTurn3() {
		bool isHighChance = true; 
		switch (_level) {
		case 0:
		default:
			isHighChance = false;
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			break;
		}

		if (isHighChance) {
			setHighTarget();
		}else {
			setRandomTarget();
		}
	}
}
