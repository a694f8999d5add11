/*
 * Lays out one row of stage buttons for a given group index. It numbers each ButtonManager, places
 * it from the serialized position tables, and mirrors positions horizontally on odd groups when
 * reversal is turned on. ScrollController calls setIndex with a new group index as the list
 * scrolls, so the same rows are reused for every group.
 */
using UnityEngine;

public class ButtonIndexManager : MonoBehaviour {
    [SerializeField]
    private ButtonManager[] _buttons;
    [SerializeField]
    private Vector2[] _buttonPositions;
    [SerializeField]
    private Vector2[] _guideLinePositions;

    [SerializeField]
    private RectTransform _guideLine;

    private int _index;

    [SerializeField]
    private bool _isRequireReverse = false;

    public void setIndex(int index, int maxStage) {
        _index = index;

        // With reversal on, odd indices mirror (index 3 gives 1, index 4 gives 0); with it off
        // every row uses 0.
        int isReverse = _isRequireReverse ? (_index % 2 == 0 ? 0 : 1) : 0;

        if(_guideLine != null) {
            if (isReverse == 1) {
                _guideLine.anchoredPosition = new Vector2(Mathf.Abs(_guideLine.anchoredPosition.x), _guideLine.anchoredPosition.y);
            } else {
                _guideLine.anchoredPosition = new Vector2(-Mathf.Abs(_guideLine.anchoredPosition.x), _guideLine.anchoredPosition.y);
            }

            // The row's guide line is hidden for group 0 and shown for every later group.
            if(_index == 0) {
                _guideLine.gameObject.SetActive(false);
            } else {
                _guideLine.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < _buttons.Length; i++) {
			if (_buttons[i] == null) {
				continue;
			}

            // Stage numbers are 1-based and contiguous across groups: with 5 buttons, index 2
            // gives buttons 0..4 the stages 11..15.
            _buttons[i].setButton(_index * _buttons.Length + i + 1, maxStage, isReverse == 1);

            if(isReverse == 1) {
                _buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-_buttonPositions[i].x, _buttonPositions[i].y);

                // _guideLinePositions may be empty; when it is not, it is indexed like
                // _buttonPositions, so both need at least as many entries as _buttons.
                if(_guideLinePositions.Length > 0) {
                    _buttons[i].setGuideLine(new Vector2(-_guideLinePositions[i].x, _guideLinePositions[i].y));
                }
            } else {
                _buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(_buttonPositions[i].x, _buttonPositions[i].y);

                if (_guideLinePositions.Length > 0) {
                    _buttons[i].setGuideLine(new Vector2(_guideLinePositions[i].x, _guideLinePositions[i].y));
                }
            }
        }
    }

    public int getButtonCount() {
        return _buttons.Length;
    }
}
