/*
 * Builds the splash scene, whose single GameManager object gathers the sounds, the jingle, link
 * sharing and the material tables for map and environment types, and the transition manager with
 * its hidden loading curtain. It also builds the mode-select scene, whose two buttons call
 * ModeSelect by method name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Kit;

public static partial class SceneList
{
    /// <summary>Scene 0: the objects kept across loads (the game manager with the sounds,
    /// materials and link sharing; the scene transitions), and the bootstrapper that moves on.</summary>
    static void Splash()
    {
        GameObject game = Obj("GameManager");
        GameManager gameManager = Add<GameManager>(game);
        SFX sfx = Add<SFX>(game);
        // Each public AudioClip[] field of SFX is filled from Clips with the field's own name, so
        // a new clip array needs only a matching field name.
        foreach (FieldInfo f in typeof(SFX).GetFields())
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(sfx, Clips(f.Name));
        Add<AudioSource>(game).clip = Clip("WinJingle", 2f);
        // Kept across loads, so a shared link that arrives reaches the menu it reloads.
        Add<ShareScoreController>(game);
        Add<URLShortner>(game);

        MapMaterialsList mapMaterials = Add<MapMaterialsList>(game);
        List<MapMaterialsList.MapMaterialEntry> entries = new List<MapMaterialsList.MapMaterialEntry>();
        foreach (MapEnums.eMaterialType type in System.Enum.GetValues(typeof(MapEnums.eMaterialType)))
        {
            // The fields are set without construction, so ItemMaterials is a struct; both must be
            // assigned before it is used.
            MapMaterialsList.ItemMaterials pair;
            // For a type X, the materials are looked up as "X_normal" and "X_highlight".
            pair.normal = Mat(type + "_normal");
            pair.highlight = Mat(type + "_highlight");
            entries.Add(new MapMaterialsList.MapMaterialEntry { type = type, materials = pair });
        }
        mapMaterials.mapMaterialsList = entries.ToArray();
        gameManager.MapMaterials = mapMaterials;

        EnvironmentMaterialsList environmentMaterials = Add<EnvironmentMaterialsList>(game);
        List<EnvironmentMaterialsList.EnvironmentMaterialThemeEntry> themes = new List<EnvironmentMaterialsList.EnvironmentMaterialThemeEntry>();
        foreach (EnvironmentEnums.eMaterialType type in System.Enum.GetValues(typeof(EnvironmentEnums.eMaterialType)))
        {
            // Each environment type gets a single theme holding a single material, looked up as
            // the type name plus "_0".
            EnvironmentMaterialsList.EnvironmentMaterialEntry theme = new EnvironmentMaterialsList.EnvironmentMaterialEntry { materials = new List<Material> { Mat(type + "_0") } };
            themes.Add(new EnvironmentMaterialsList.EnvironmentMaterialThemeEntry { type = type, themes = new List<EnvironmentMaterialsList.EnvironmentMaterialEntry> { theme } });
        }
        environmentMaterials.environmentMaterialsList = themes.ToArray();
        gameManager.EnvironmentMaterials = environmentMaterials;

        SceneTransitionManager transitions = Make<SceneTransitionManager>("SceneTransitionManager");
        GameObject curtain = Obj("LoadingCurtain", transitions.transform);
        Add<UISprite>(curtain).spriteName = "curtain";
        TweenAlpha fade = Add<TweenAlpha>(curtain);
        fade.from = 0f;
        fade.to = 1f;
        fade.duration = 0.4f;
        // The curtain tween, which fades from 0 to 1 over 0.4 seconds, and its object both start
        // off.
        fade.enabled = false;
        curtain.SetActive(false);
        GameObject loadingText = Label("LoadingText", transitions.transform, "Loading...").gameObject;
        // The loading text also starts hidden.
        loadingText.SetActive(false);
        Set(transitions, "m_LoadingCurtainTween", fade);
        Set(transitions, "m_LoadingText", loadingText);

        Label("Logo", null, "BLINK");
        // The Bootstrapper sits on its own BG object.
        Add<Bootstrapper>(Obj("BG"));
    }

    /// <summary>Scene 9: the play-mode choice at first start.</summary>
    static void ModeSelectScene()
    {
        AdManager ads = Make<AdManager>("AdManager");
        ModeSelect modeSelect = Make<ModeSelect>("ModeSelect", ads.transform);
        Label("Title", modeSelect.transform, "How will you play?", 0, 300);
        Button("VRButton", modeSelect.transform, -300, 0, "Cardboard VR", Call(modeSelect, "VR"));
        Button("NormalButton", modeSelect.transform, 300, 0, "Normal", Call(modeSelect, "Normal"));
    }
}
