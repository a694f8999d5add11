/*
 * Keeps every screen and popup as a child UIScreen and looks each one up by GameObject name on
 * every call; the first child with the name wins. Popups are kept in _popups in the order they
 * were shown, so the last entry is the top one. switchScreen and showScreen set _currentScreen,
 * which receives the back key only when no popup in the list is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows screens and popups, its child UIScreens found by object name, and routes the back key to
/// the top open popup, which closes when it does not handle the key, else to the current screen.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager _instance = null;

    public static UIManager Instance
    {
        get
        {
            // When no UIManager is in the scene, a new empty one is created; it has no child
            // screens, so find returns null for every name.
            if (_instance == null)
                _instance = FindObjectOfType<UIManager>();
            if (_instance == null)
            {
                var go = new GameObject("UIManager");
                _instance = go.AddComponent<UIManager>();
            }
            return _instance;
        }
    }

    private List<UIScreen> _popups = new List<UIScreen>();
    private UIScreen _currentScreen;

    private UIScreen find(string name)
    {
        foreach (UIScreen screen in GetComponentsInChildren<UIScreen>(true))
        {
            if (screen.gameObject.name == name)
                return screen;
        }
        return null;
    }

    public void showPopup(string name, int extraValue = 0, bool isCloseOthers = false)
    {
        UIScreen popup = find(name);
        if (isCloseOthers)
        {
            foreach (UIScreen other in _popups)
            {
                if (other != popup && other != null)
                    other.closeWithoutSound();
            }
        }
        // Drops destroyed and closed entries, and the popup itself, before adding it again. A
        // popup shown twice therefore appears once, on top: with [Pause, Choice] open, showing
        // Pause gives [Choice, Pause].
        _popups.RemoveAll(p => p == null || !p.gameObject.activeSelf || p == popup);
        popup.setExtraValue(extraValue);
        popup.gameObject.SetActive(true);
        _popups.Add(popup);
    }

    public void closeAllPopup()
    {
        // closeWithoutSound only deactivates each popup, so the list is emptied here once the loop
        // ends.
        foreach (UIScreen popup in _popups.ToArray())
        {
            if (popup != null)
                popup.closeWithoutSound();
        }
        _popups.Clear();
    }

    public void switchScreen(string name, int extraValue = 0)
    {
        UIScreen screen = find(name);
        // Without includeInactive only active children are seen, and listed popups are skipped, so
        // open popups stay up across a screen switch.
        foreach (UIScreen other in GetComponentsInChildren<UIScreen>())
        {
            if (other != screen && !_popups.Contains(other))
                other.closeWithoutSound();
        }
        screen.setExtraValue(extraValue);
        screen.gameObject.SetActive(true);
        _currentScreen = screen;
    }

    public void showScreen(string name)
    {
        // Unlike switchScreen, the other active screens stay on and no extra value is passed.
        UIScreen screen = find(name);
        screen.gameObject.SetActive(true);
        _currentScreen = screen;
    }

    public void changeScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        // Goes from the newest popup down. Only the first active one reacts to a press; a false
        // from backkey closes it with sound.
        for (int i = _popups.Count - 1; i >= 0; i--)
        {
            if (_popups[i] != null && _popups[i].gameObject.activeSelf)
            {
                if (!_popups[i].backkey())
                    _popups[i].close();
                return;
            }
        }
        // When no screen was ever set, the last active child that is not a listed popup becomes
        // the current screen.
        if (_currentScreen == null)
        {
            foreach (UIScreen screen in GetComponentsInChildren<UIScreen>())
            {
                if (!_popups.Contains(screen))
                    _currentScreen = screen;
            }
        }
        if (_currentScreen != null && _currentScreen.gameObject.activeSelf)
            _currentScreen.backkey();
    }
}
