/*
 * Plain data record for one ship skin, holding its display text, its sprite index and the UI
 * object that Skinmanager builds for it.
 */
using UnityEngine;

public class Skin
{
    public GameObject skinObject;
    public GameObject skinRef;
    private string skinname,description;

    public bool unlock;
    private bool unlocked;

    private int spriteIndex;
    public string Skinname
    {
        get { return skinname; }
        set { skinname = value; }
    }

    public string Description
    {
        get { return description;}
        set { description = value; }
    }

    public bool Unlocked
    {
        get { return unlocked; }
        set { unlocked = value; }
    }

    public int SpriteIndex{
        get { return spriteIndex; }
        set { spriteIndex = value; }
    }

    public Skin(string skinname, string description, bool unlock,int spriteIndex,GameObject skinobject)
    {
        Skinname = skinname;
        Description = description;
        this.unlock = unlock;
        // Every skin starts locked whatever unlock says; that flag is stored separately.
        Unlocked = false;
        skinObject = skinobject;
        this.spriteIndex = spriteIndex;

    }

    /// <summary>
    /// Returns true only on the first call, so callers can show an unlock notice once.
    /// </summary>
    public bool EarnSkin()
    {
        if (!Unlocked)
        {
            Unlocked = true;
            return true;
        }
        return false;
    }

}
