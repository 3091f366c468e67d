/*
 * Plain data record for one achievement: its name, description, point value, an index into a
 * sprite array and the GameObject that displays it. Every instance starts locked, and
 * EarnAchievement is a one-way switch to unlocked. It returns true on the call that unlocks the
 * achievement and false on every later call, so a caller can react only the first time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Achievement
{
    private string name;
    private string description;
    private bool unlocked;
    private int point;
    private int spriteIndex;
    /// <summary>
    /// Scene object that shows this achievement, set once by the constructor.
    /// </summary>
    public GameObject achievementRef;

    public string Name
    {
        get => name;
        set => name = value;
    }

    public string Description
    {
        get => description;
        set => description = value;
    }

    public bool Unlocked
    {
        get => unlocked;
        set => unlocked = value;
    }

    public int Point
    {
        get => point;
        set => point = value;
    }

    public int SpriteIndex
    {
        get => spriteIndex;
        set => spriteIndex = value;
    }

    public Achievement(string name, string description, int point, int spriteIndex, GameObject achievementRef)
    {
        this.name = name;
        this.description = description;
        this.unlocked = false;
        this.point = point;
        this.spriteIndex = spriteIndex;
        this.achievementRef = achievementRef;
    }

    public bool EarnAchievement()
    {
        // Check if achievement has been earned
        if (unlocked == false)
        {
            // Unlock it if it hasn't been earned
            unlocked = true;
            return true;
        }

        // return false if it has.
        return false;
    }
}
