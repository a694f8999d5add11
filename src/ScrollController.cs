/*
 * Implements an inertial vertical scroll of the stage list over a fixed pool of ButtonIndexManager
 * rows. Dragging moves this RectTransform directly; after release, the last drag step keeps moving
 * it and decays each frame. Each Update folds the position into about one row height while
 * shifting _index, and the rows are renumbered only when _index changes. At either edge the list
 * springs back or is pinned, depending on _isSpring, and _isReverse flips the sign of every test.
 * setScroll sets the stage count and jumps near the player's progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollController : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IDragHandler {

    [SerializeField]
    private bool _isReverse;
    [SerializeField]
    private bool _isSpring = true;
    [SerializeField]
    private float _springValue = 50.0f;
    [SerializeField]
    private float _extraArea;
    [SerializeField]
    private RectTransform _viewPort;

    private RectTransform _rectTransform;
    /// <summary>
    /// Looks up the RectTransform on first use and caches it for later calls.
    /// </summary>
    private RectTransform rectTransform {
        get {
            if (_rectTransform == null) {
                _rectTransform = GetComponent<RectTransform>();
                return _rectTransform;
            } else {
                return _rectTransform;
            }
        }
    }

    /// <summary>
    /// Last drag step in pixels per frame, reused as the speed for inertia and for spring-back.
    /// </summary>
    private float _deltaValue;
    private bool _isDrag;
    private float _height;

    [SerializeField]
    private int _index;
    /// <summary>
    /// The index the rows were last numbered for; Update compares _index against it.
    /// </summary>
    private int _applyIndex;

    private int _maxIndex;
    private int _maxStage;

    private bool _isSpringBackZero;
    private bool _isSpringBackMax;

    [SerializeField]
    private ButtonIndexManager[] _indexManager;

    public void Awake() {
        // Every row is taken to have row 0's height: the content height becomes height times row
        // count, and the rows are stacked at y = 0, h, 2h and so on.
        _height = _indexManager[0].GetComponent<RectTransform>().rect.height;
        var v = rectTransform.sizeDelta;
        v.y = _height * _indexManager.Length;
        rectTransform.sizeDelta = v;
        for (int i = 0; i < _indexManager.Length; i++) {
            _indexManager[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, _height * i);
        }
    }

    void OnEnable() {
        refreshScroll();
        PlayerInfo.Instance.clearLevelDelegate += refreshScroll;
    }

    void OnDisable() {
        // Clearing the step on disable stops leftover inertia from moving the list when it is
        // shown again.
        _deltaValue = 0;
        PlayerInfo.Instance.clearLevelDelegate -= refreshScroll;
    }

    public void OnPointerClick(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
        _isDrag = true;
        _deltaValue = 0;
    }

    public void OnPointerUp(PointerEventData eventData) {
        _isDrag = false;
    }

    public void OnDrag(PointerEventData eventData) {
        rectTransform.anchoredPosition = rectTransform.anchoredPosition + new Vector2(0.0f, eventData.delta.y);
        _deltaValue = eventData.delta.y;
    }

    void Update() {
        // Polls the mouse across the whole screen as well, so a press anywhere halts the inertia,
        // as OnPointerDown does.
        if (Input.GetMouseButtonDown(0)) {
            _isDrag = true;
            _deltaValue = 0;
        } else if (Input.GetMouseButtonUp(0)) {
            _isDrag = false;
        }

        if (!_isDrag) {
            rectTransform.anchoredPosition = rectTransform.anchoredPosition + new Vector2(0.0f, _deltaValue);
            // Decays 2% per frame: a 20 px step falls to about 2.7 px after 100 frames.
            _deltaValue *= 0.98f;
        }

        // A spring-back ends once the position crosses zero, then snaps to exactly zero and stops.
        if (_isSpringBackZero) {
            if(_isReverse) {
                if (rectTransform.anchoredPosition.y <= 0) {
                    _isSpringBackZero = false;
                    _deltaValue = 0;
                    rectTransform.anchoredPosition = Vector2.zero;
                }
            } else {
                if (rectTransform.anchoredPosition.y >= 0) {
                    _isSpringBackZero = false;
                    _deltaValue = 0;
                    rectTransform.anchoredPosition = Vector2.zero;
                }
            }
        }

        if (_isSpringBackMax) {
            if(_isReverse) {
                // The far-end spring-back likewise snaps to its limit, viewport height minus
                // content height minus _extraArea in reverse mode.
                if(rectTransform.anchoredPosition.y >= _viewPort.rect.height - rectTransform.rect.height - _extraArea) {
                    _isSpringBackMax = false;
                    _deltaValue = 0;
                    rectTransform.anchoredPosition = new Vector2(0.0f, _viewPort.rect.height - rectTransform.rect.height - _extraArea);
                }
            } else {
                if (rectTransform.anchoredPosition.y <= rectTransform.rect.height - _viewPort.rect.height + _extraArea) {
                    _isSpringBackMax = false;
                    _deltaValue = 0;
                    rectTransform.anchoredPosition = new Vector2(0.0f, rectTransform.rect.height - _viewPort.rect.height + _extraArea);
                }
            }
        }

        float y = rectTransform.anchoredPosition.y;
        if(_isReverse) {
            // Reverse mode mirrors the folding below, with scrolling moving y negative.
            while (_index > 0 && y > 0) {
                y -= _height;
                _index--;
            }

            while (_index < _maxIndex && y < -_height) {
                y += _height;
                _index++;
            }
        } else {
            // Each full row scrolled past moves _index by one and takes one row height off y. With
            // height 200 and index 0, y = 450 becomes y = 50 at index 2, if _maxIndex is at least
            // 2.
            while (_index > 0 && y < 0) {
                y += _height;
                _index--;
            }

            while (_index < _maxIndex && y > _height) {
                y -= _height;
                _index++;
            }
        }

        // Keeps _index inside 0.._maxIndex after folding.
        if (_index <= 0) {
            _index = 0;
        }

        if (_index >= _maxIndex) {
            _index = _maxIndex;
        }

        // Past the start, spring mode starts a return at _springValue per frame toward zero;
        // otherwise y is pinned at 0.
        if(_isReverse) {
            if (y > 0) {
                if (_isSpring) {
                    _isSpringBackZero = true;
                    _deltaValue = -_springValue;
                } else {
                    y = 0;
                }
            }
        } else {
            if (y < 0) {
                if (_isSpring) {
                    _isSpringBackZero = true;
                    _deltaValue = _springValue;
                } else {
                    y = 0;
                }
            }
        }

        // The far limit applies only when the content is taller than the viewport. In normal mode
        // it is content minus viewport plus _extraArea, e.g. 2000 - 800 + 100 = 1300. Shorter
        // content is held at zero in the scroll direction.
        if (_viewPort.rect.height < rectTransform.rect.height) {
            if(_isReverse) {
                if (y < _viewPort.rect.height - rectTransform.rect.height - _extraArea) {
                    if (_isSpring) {
                        _isSpringBackMax = true;
                        _deltaValue = _springValue;
                    } else {
                        y = _viewPort.rect.height - rectTransform.rect.height - _extraArea;
                    }
                }
            } else {
                if (y > rectTransform.rect.height - _viewPort.rect.height + _extraArea) {
                    if (_isSpring) {
                        _isSpringBackMax = true;
                        _deltaValue = -_springValue;
                    } else {
                        y = rectTransform.rect.height - _viewPort.rect.height + _extraArea;
                    }
                }
            }
        } else {
            if(_isReverse) {
                if (y < 0) {
                    y = 0;
                }
            } else {
                if (y > 0) {
                    y = 0;
                }
            }
        }

        rectTransform.anchoredPosition = new Vector2(0.0f, y);

        // Renumbers every row only when the index has changed, giving row i the group _index + i.
        if(_index != _applyIndex) {
            for (int i = 0; i < _indexManager.Length; i++) {
                _indexManager[i].setIndex(_index + i, _maxStage);
            }
            _applyIndex = _index;
        }
    }

    public void setScroll(int maxStage) {
        int buttonGroupCount = _indexManager[0].getButtonCount();

        // Ceiling division via +0.999: 23 stages in groups of 5 gives 4.6 + 0.999, truncated to 5
        // groups. _maxIndex is the group count minus the row count.
        int stageGroup = (int)(maxStage / (float)buttonGroupCount + 0.999f);
        _maxIndex = stageGroup - _indexManager.Length;
        _maxStage = maxStage;
        // Starts one group before the player's current group: clearLevel 23 with 5 per group gives
        // 23 / 5 - 1 = 3.
        _index = PlayerInfo.Instance.clearLevel / buttonGroupCount - 1;
        if(_index < 0) {
            _index = 0;
        }
        // Past the last index, _index stays at the maximum and the content is moved by the
        // overflow in row heights instead. That offset is capped at content minus viewport,
        // mirrored in reverse mode.
        if(_index > _maxIndex) {
            float pos = _index - _maxIndex;
            if(_isReverse) {
                pos = -(pos * _indexManager[0].GetComponent<RectTransform>().rect.height);
                if(pos < _viewPort.rect.height - rectTransform.rect.height) {
                    pos = _viewPort.rect.height - rectTransform.rect.height;
                }
            } else {
                pos *= _indexManager[0].GetComponent<RectTransform>().rect.height;
                if (pos > rectTransform.rect.height - _viewPort.rect.height) {
                    pos = rectTransform.rect.height - _viewPort.rect.height;
                }
            }
            
            rectTransform.anchoredPosition = new Vector2(0.0f, pos);
            _index = _maxIndex;
        } else {
            rectTransform.anchoredPosition = Vector2.zero;
        }
        init();
    }

    public void refreshScroll() {
        // Always uses Def.MAX_STAGE; because this is bound to clearLevelDelegate, a progress
        // change re-centres the list.
        setScroll(Def.MAX_STAGE);
    }

    private void init() {
        for (int i = 0; i < _indexManager.Length; i++) {
            _indexManager[i].setIndex(_index + i, _maxStage);
        }
        _applyIndex = _index;
    }
}
