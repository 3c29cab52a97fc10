using UnityEngine;

/// <summary>
/// A menu: its object shows while the menu is open.
/// </summary>
public class GameEngineMenu : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnMenuShow()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnMenuClose()
    {
        gameObject.SetActive(false);
    }
}
