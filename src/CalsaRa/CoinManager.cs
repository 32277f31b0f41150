/*
 * Keeps one persistent instance that mirrors the discard count held in GameSettings.settings.
 * Every method first reloads the local copy from the settings, then adjusts it and writes it back,
 * so a change made elsewhere is not lost to a stale copy.
 */
namespace CalsaRa{
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public static CoinManager Instance;

    int _discard;

    void Awake()
    {
        if(Instance)
        {
            // The duplicate is removed at once, before its Start can run.
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
	// Use this for initialization
	void Start ()
    {
        Reset();
	}

    public void Reset()
    {
        _discard = GameSettings.settings.discard;
    }


    public void addDiscard(int amount)
    {
        Reset();
        _discard += amount;
        GameSettings.settings.discard = _discard;
    }

   public void removeDiscard(int amount)
    { 
        Reset();
        _discard -= amount;
        GameSettings.settings.discard = _discard;
    }

    public bool isDiscardEmpty()
    {
        Reset();
        if(_discard == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
}
