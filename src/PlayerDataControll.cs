/*
 * Persists the player's data by reflection: each public instance field other than goldenPhotos and
 * isBeta is one PlayerPrefs string stored under the field's own name, so renaming a field loses
 * its saved value. Arrays are stored comma-joined, DateTime and TimeSpan as tick counts, and other
 * values through ToString, and Parse reads each piece back by its type. UpdateTotalPlaytime adds
 * the real time since the last load or call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's saved data. Loaded in Awake from PlayerPrefs (a missing key keeps the default below)
/// and kept across scene loads; SaveData writes every field back.
/// </summary>
public class PlayerDataControll : MonoBehaviour
{
    public static PlayerDataControll instance;

    public ObscuredInt coins, diamonds, totalCoins, totalDiamonds;
    public ObscuredInt bestDistance, totalDistance, totalGamesPlayed, totalRevive, consecutiveRevive;
    public ObscuredInt obstaclesJumped, obstaclesRolled, obstaclesExploded, bossDefeated;
    public ObscuredInt totalPresentsOpened, totalActivationCodeUsed, totalDailyPresentsOpened, selectedOutfit;

    public ObscuredInt[] totalPowerUpsPicked = new ObscuredInt[3];  // 0 magnet, 1 double coin, 2 pudding
    public int[] powerUps = new int[3];                             // upgrade levels, indexes into GameController.powerUpsTime
    public ObscuredInt[] achievements = new ObscuredInt[34];        // 0 locked, 1 unlocked
    public ObscuredInt[] outfit = new ObscuredInt[16];              // 0 not owned, 1 new, 2 seen
    public ObscuredInt[] photos = new ObscuredInt[30];              // 0 locked, 1 new, 2 seen

    // Fixed data, not saved: every fifth photo is golden.
    public bool[] goldenPhotos = Enumerable.Range(1, 30).Select(i => i % 5 == 0).ToArray();

    public bool classicControl = true, notification = true, tutorial, freeBetaDiamonds;

    // Build setting, not saved.
    public bool isBeta;

    public DateTime dailyPresentCooldown;
    public TimeSpan totalPlaytime;
    float lastPlaytimeUpdate;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            // The default outfit is owned and selected from the start.
            outfit[0] = 2;
            // Runs after outfit[0] is set, so a save that holds an outfit list replaces that
            // default with its own first value.
            LoadData();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    IEnumerable<FieldInfo> SavedFields()
    {
        // Only public instance fields are listed, so the private lastPlaytimeUpdate is never
        // saved.
        return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name != "goldenPhotos" && f.Name != "isBeta");
    }

    public void SaveData()
    {
        foreach (FieldInfo field in SavedFields())
        {
            object value = field.GetValue(this);
            // Stored values must not contain commas. Bools save as True or False and ObscuredInt
            // as its plain number, and Parse reads both back; an outfit array saves as sixteen
            // values such as 2,0,1,0.
            string text = value is Array array ? string.Join(",", array.Cast<object>())
                : value is DateTime date ? date.Ticks.ToString()
                : value is TimeSpan span ? span.Ticks.ToString()
                : value.ToString();
            PlayerPrefs.SetString(field.Name, text);
        }
        PlayerPrefs.Save();
    }

    void LoadData()
    {
        foreach (FieldInfo field in SavedFields().Where(f => PlayerPrefs.HasKey(f.Name)))
        {
            string[] parts = PlayerPrefs.GetString(field.Name).Split(',');
            if (field.GetValue(this) is Array array)
            {
                // A stored array shorter than the field fills only its first elements, and a
                // longer one is cut, so a save with 20 outfits loads the first 16.
                for (int i = 0; i < Math.Min(parts.Length, array.Length); i++)
                {
                    array.SetValue(Parse(array.GetType().GetElementType(), parts[i]), i);
                }
            }
            else
            {
                field.SetValue(this, Parse(field.FieldType, parts[0]));
            }
        }
        // Playtime is measured from the end of loading, so time spent before it is never added.
        lastPlaytimeUpdate = Time.realtimeSinceStartup;
    }

    object Parse(Type type, string text)
    {
        if (type == typeof(ObscuredInt)) return (ObscuredInt)int.Parse(text);
        if (type == typeof(int)) return int.Parse(text);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type == typeof(DateTime)) return new DateTime(long.Parse(text));
        // Every type not matched above is read as TimeSpan ticks, so only these five field types
        // load back.
        return TimeSpan.FromTicks(long.Parse(text));
    }

    public void UpdateTotalPlaytime()
    {
        // With realtimeSinceStartup at 130.5 and the last mark at 100, this adds 30.5 seconds and
        // moves the mark to 130.5.
        totalPlaytime += TimeSpan.FromSeconds(Time.realtimeSinceStartup - lastPlaytimeUpdate);
        lastPlaytimeUpdate = Time.realtimeSinceStartup;
    }
}
