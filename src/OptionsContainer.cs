/*
 * Holds game-wide settings and progress as static fields and moves them to and from PlayerPrefs.
 * LoadOptions reads upgrade tiers, highscore, credits, the tutorial flag and body/wheel ownership,
 * then compares a hex MD5 of those values with the stored "md5" key; on a mismatch it resets that
 * progress. It then derives gameplay values through RecalculateUpgradeVars. SaveOptions writes the
 * same keys and refreshes the hash, so editing those keys without refreshing md5 makes the next
 * load reset progress. Control mode, volumes and level ownership use separate keys outside the
 * hash.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class OptionsContainer {
    public enum Controls {KeyboardControl, TouchControl, TouchControlTap, SegmentControl, CameraControl};

    //this container variable determines which level prefab to use in this race
    //it has to be the same as index in RaceBuilderSelector's raceBuilders array
    public static int raceBuilderNum = 0;

    public static float volSound; //sound volume
    public static float volMusic; //music volume

    /// <summary>
    /// Stored as "Tutorial" with default on; it chooses which start scene the level selection
    /// loads.
    /// </summary>
    public static bool showTutorial;

    /// <summary>
    /// Index i matches BolidePartsContainer part i and is persisted as "bodyOwned"+i or
    /// "wheelOwned"+i. Both lists start null and are created by LoadOptions, which CalculateHash
    /// and SaveOptions rely on.
    /// </summary>
    public static List<bool> bodyOwned = null;
    public static List<bool> wheelOwned = null;

    public static string strMd5Hash;
    #region bolide upgrade vars

    /// <summary>
    /// Defaults that RecalculateUpgradeVars overwrites from the tiers.
    /// </summary>
    public static float regenRate = 1f;
    public static float shootingTime = 10f;
    public static float shootingInterval = 0.1f;
    public static float magnetRadius = 10f;
    public static float magnetForce = 100f;
    public static float invincibilityTime = 2f;
    public static float slowmoTime = 1.0f;
    public static float slowmoPower = 0.5f;
    public static int shieldStrength = 1;

    #endregion

    /*
     * this section determines number of tiers in each category has
     * it's equal to tiers number minus one: 0 tier is base tier
     */

    public static int upgrTierRegen;
    public static int upgrTierShootingTime;
    public static int upgrTierShootingInterval;
    public static int upgrTierMagnetRadius;
    public static int upgrTierMagnetForce;
    public static int upgrTierShield;
    public static int upgrTierMult;
    public static int upgrTierInvincibility;
    public static int upgrTierSlowmoPower;
    public static int upgrTierSlowmoTime;

    public static int highscore;

    /// <summary>
    /// Stored as "Money" and included in the hash; level selection compares it with a level's cost.
    /// </summary>
    public static int credits;

    /// <summary>
    /// Set only by RecalculateUpgradeVars: 0.1 - 0.02 * tier, e.g. tier 2 gives 0.06.
    /// </summary>
    public static float multDegrade;

    // descriptions of ownered body and wheel
    public static GameObject wheel = null;
    public static GameObject body = null;

    public static int totalAcceleration;
    public static int totalStructure;

    public static Controls control;

    public static bool gyro;

    public static void GetControl() {
        // Falls back to TouchControl when no choice has been stored.
        control = (Controls)PlayerPrefs.GetInt("ControlOption", (int)Controls.TouchControl);
    }

    /// <summary>
    /// Packs each ownership list into a bitmask with bit i set when item i is owned, e.g. [true,
    /// false, true] gives 5. It appends the masks and the tiers, highscore and credits as decimal
    /// text, then returns the 32-character lowercase hex MD5 of the UTF-8 string.
    /// </summary>
    public static string CalculateHash() {
        StringBuilder fullString = new StringBuilder();
        int tmp = 0;
        for (int i = 0; i < bodyOwned.Count; ++i) {
            tmp = bodyOwned[i] ? tmp | (1 << i) : tmp;
        }
        fullString.Append(tmp);
        tmp = 0;
        for (int i = 0; i < wheelOwned.Count; ++i) {
            tmp = wheelOwned[i] ? tmp | (1 << i) : tmp;
        }
        fullString.Append(tmp);
        fullString.Append(upgrTierRegen);
        fullString.Append(upgrTierShootingTime);
        fullString.Append(upgrTierShootingInterval);
        fullString.Append(upgrTierMagnetRadius);
        fullString.Append(upgrTierMagnetForce);
        fullString.Append(upgrTierShield);
        fullString.Append(upgrTierMult);
        fullString.Append(upgrTierInvincibility);
        fullString.Append(upgrTierSlowmoPower);
        fullString.Append(upgrTierSlowmoTime);
        fullString.Append(highscore);
        fullString.Append(credits);
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(fullString.ToString()));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2").ToLower());
        }
        return sb.ToString();
    }

    /// <summary>
    /// Persists the choice at once; the change takes effect only through ActivateNewControls.
    /// </summary>
    public static void SetControl(Controls newControl)
    {
        control = newControl;
        PlayerPrefs.SetInt("ControlOption", (int)newControl);
    }
	
	public static void LoadVolumeOptions() {
        // Both volumes default to 0.5 when never saved.
        volSound = PlayerPrefs.GetFloat("VolumeSound", 0.5f);
        volMusic = PlayerPrefs.GetFloat("VolumeMusic", 0.5f);

    }
    
    public static void SaveVolumeOptions() {
        PlayerPrefs.SetFloat("VolumeSound", volSound);
        PlayerPrefs.SetFloat("VolumeMusic", volMusic);

    }

    //apply changed settings by options menu in this scene(in particular - volumes)
    public static void ApplyVolumeSettingsInScene() {
        // Only sources found in the scene at call time are updated. Those tagged "Music" get the
        // music volume and all others the sound volume.
        foreach (AudioSource aSource in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
        {
            if (aSource.gameObject.tag == "Music")
            {
                aSource.volume = volMusic;
            }
            else
            {
                aSource.volume = volSound;
            }
        }
    }
    
    //load all options
    public static void LoadOptions() {
        // Missing keys give tier 0, zero score and credits, and the tutorial turned on.
        upgrTierRegen = PlayerPrefs.GetInt("RegenRate", 0);
        upgrTierShootingTime = PlayerPrefs.GetInt("ShootingTime", 0);
        upgrTierShootingInterval = PlayerPrefs.GetInt("ShootingInterval", 0);
        upgrTierMagnetRadius = PlayerPrefs.GetInt("MagnetRadius", 0);
        upgrTierMagnetForce = PlayerPrefs.GetInt("MagnetForce", 0);
        upgrTierShield = PlayerPrefs.GetInt("Shield", 0);
        upgrTierMult = PlayerPrefs.GetInt("Multiplier", 0);
        upgrTierInvincibility = PlayerPrefs.GetInt("Invincibility", 0);
        upgrTierSlowmoPower = PlayerPrefs.GetInt("SlowmoPower", 0);
        upgrTierSlowmoTime = PlayerPrefs.GetInt("SlowmoTime", 0);
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        credits = PlayerPrefs.GetInt("Money", 0);
        showTutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1 ? true : false;
        // The lists are reused and cleared, so repeated loads rebuild them instead of appending
        // duplicates.
        if (bodyOwned == null) {
            bodyOwned = new List<bool>();
        }
        if (wheelOwned == null) {
            wheelOwned = new List<bool>();
        }
        bodyOwned.Clear();
        wheelOwned.Clear();
        // The parts container is looked up once and cached; the first load needs an active
        // BolidePartsContainer in the scene.
        if (bpc == null) {
            bpc = (BolidePartsContainer)UnityEngine.Object.FindObjectOfType(typeof(BolidePartsContainer));
        }
        for (int i = 0; i < bpc.bodyParts.Length; ++i)
        {
            // Free parts are written as owned before reading, so they always count as owned.
            if (bpc.bodyParts[i].GetComponent<BolidePartDescription>().cost == 0) {
                PlayerPrefs.SetInt("bodyOwned" + i, 1);
            }
            bodyOwned.Add(PlayerPrefs.GetInt("bodyOwned" + i, 0) == 0 ? false : true);
        }
        for (int i = 0; i < bpc.wheelParts.Length; ++i)
        {
            if (bpc.wheelParts[i].GetComponent<BolidePartDescription>().cost == 0) {
                PlayerPrefs.SetInt("wheelOwned" + i, 1);
            }
            wheelOwned.Add(PlayerPrefs.GetInt("wheelOwned" + i, 0) == 0 ? false : true);
        }
        // A matching hash keeps the loaded values. On a mismatch, tiers, highscore and credits
        // drop to zero and ownership falls back to free parts only, then it saves and reloads. The
        // reload finds the hash just written, so the recursion goes one level deep. With no stored
        // hash yet, it saves the current values to create one.
        if (PlayerPrefs.HasKey("md5")) {
            if (PlayerPrefs.GetString("md5").Equals(CalculateHash())) {
                
            } else {
                upgrTierRegen = 0;
                upgrTierShootingTime = 0;
                upgrTierShootingInterval = 0;
                upgrTierMagnetRadius = 0;
                upgrTierMagnetForce = 0;
                upgrTierShield = 0;
                upgrTierMult = 0;
                upgrTierInvincibility = 0;
                upgrTierSlowmoPower = 0;
                upgrTierSlowmoTime = 0;
                highscore = 0;
                credits = 0;
                for (int i = 0; i < bodyOwned.Count; ++i) {
                    bodyOwned[i] = false;
                    if (bpc.bodyParts[i].GetComponent<BolidePartDescription>().cost == 0) {
                        bodyOwned[i] = true;
                    }
                }
                for (int i = 0; i < wheelOwned.Count; ++i)
                {
                    wheelOwned[i] = false;
                    if (bpc.wheelParts[i].GetComponent<BolidePartDescription>().cost == 0) {
                        wheelOwned[i] = true;
                    }
                }
                SaveOptions();
                LoadOptions();
            }
        } else {
            SaveOptions();
        }
        RecalculateUpgradeVars();
    }

    /// <summary>
    /// Derives gameplay values from the tiers; at tier 2, for example, regenRate 3, shootingTime 6,
    /// shootingInterval 0.6, magnetRadius 30, magnetForce 180, shieldStrength 3, invincibilityTime
    /// 6, slowmoTime 3 and slowmoPower 0.35.
    /// </summary>
    public static void RecalculateUpgradeVars() {
        regenRate = 1f + upgrTierRegen;
        shootingTime = 2f * (1f + upgrTierShootingTime);
        shootingInterval = 1f - 0.2f * upgrTierShootingInterval;
        magnetRadius = 10f * (1f + upgrTierMagnetRadius);
        magnetForce = 60f * (1f + upgrTierMagnetForce);
        shieldStrength = 1 + upgrTierShield;
        multDegrade = 0.1f - 0.02f * upgrTierMult;
        invincibilityTime = 2f + 2f * upgrTierInvincibility;
        slowmoTime = 1f + upgrTierSlowmoTime;
        slowmoPower = 0.5f - 0.075f * upgrTierSlowmoPower;
    }

    private static BolidePartsContainer bpc;

    /// <summary>
    /// Writes every tier, score, credits, each ownership entry and the tutorial flag. The hash is
    /// written last so it covers exactly the values just stored.
    /// </summary>
    public static void SaveOptions() {
        PlayerPrefs.SetInt("RegenRate", upgrTierRegen);
        PlayerPrefs.SetInt("ShootingTime", upgrTierShootingTime);
        PlayerPrefs.SetInt("ShootingInterval", upgrTierShootingInterval);
        PlayerPrefs.SetInt("MagnetRadius", upgrTierMagnetRadius);
        PlayerPrefs.SetInt("MagnetForce", upgrTierMagnetForce);
        PlayerPrefs.SetInt("Shield", upgrTierShield);
        PlayerPrefs.SetInt("Multiplier", upgrTierMult);
        PlayerPrefs.SetInt("Invincibility", upgrTierInvincibility);
        PlayerPrefs.SetInt("SlowmoPower", upgrTierSlowmoPower);
        PlayerPrefs.SetInt("SlowmoTime", upgrTierSlowmoTime);
        PlayerPrefs.SetInt("Highscore", highscore);
        PlayerPrefs.SetInt("Money", credits);

        for (int i = 0; i < bodyOwned.Count; ++i)
        {
            if (bodyOwned[i])
            {
                PlayerPrefs.SetInt("bodyOwned" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("bodyOwned" + i, 0);
            }
        }
        for (int i = 0; i < wheelOwned.Count; ++i)
        {
            if (wheelOwned[i])
            {
                PlayerPrefs.SetInt("wheelOwned" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("wheelOwned" + i, 0);
            }
        }
        PlayerPrefs.SetInt("Tutorial", showTutorial ? 1 : 0);
        PlayerPrefs.SetString("md5", CalculateHash());
    }

    /// <summary>
    /// Switching to segment control restarts the OpenNI context; if no depth stream appears it
    /// falls back to keyboard control. Every other mode closes the tracker and the context. The
    /// face tracker is closed first and runs again only for camera control.
    /// </summary>
    public static void ActivateNewControls() {
        SegmentationTracker s;
        // A FaceTracker must be present in the scene, and it is closed before any mode change.
        FaceTracker f = (FaceTracker)UnityEngine.Object.FindObjectOfType(typeof(FaceTracker));
        f.CloseFaceTracker();
        switch(control) {
            case Controls.SegmentControl:
                s = (SegmentationTracker)UnityEngine.Object.FindObjectOfType(typeof(SegmentationTracker));
                s.CloseSegmentTracker();
                OpenNIContext.Instance.CloseContext();
                OpenNIContext.Instance.InitializeContext();
                // Without a depth stream, the context is closed again and control changes to
                // keyboard, so the face tracker check below stays off.
                if (OpenNIContext.Instance.Depth == null) {
                    Debug.Log("Depth is null");
                    OpenNIContext.Instance.CloseContext();
                    control = Controls.KeyboardControl;
                } else {
                    Segmentation.InitializeSceneAnalyzer();
                    s.InitializeSegmentTracker();
                }
                break;
            case Controls.KeyboardControl:
            case Controls.CameraControl:
                s = (SegmentationTracker)UnityEngine.Object.FindObjectOfType(typeof(SegmentationTracker));
                s.CloseSegmentTracker();
                OpenNIContext.Instance.CloseContext();
                break;
            case Controls.TouchControl:
                control = Controls.TouchControl;
                s = (SegmentationTracker)UnityEngine.Object.FindObjectOfType(typeof(SegmentationTracker));
                s.CloseSegmentTracker();
                OpenNIContext.Instance.CloseContext();
                break;
            case Controls.TouchControlTap:
                control = Controls.TouchControlTap;
                s = (SegmentationTracker)UnityEngine.Object.FindObjectOfType(typeof(SegmentationTracker));
                s.CloseSegmentTracker();
                OpenNIContext.Instance.CloseContext();
                break;
        }
        // Reads control after the switch, so it reflects any fallback made above.
        if (control == Controls.CameraControl) {
            f.InitializeFaceTracker();
        }
    }
}
