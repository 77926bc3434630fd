/*
 * Runs an in-game pause menu. A key press freezes time, dims the screen, blurs the camera, lowers
 * the music and shows a column of buttons, with a shared yes/no confirm box and a settings window.
 * Start builds every widget from the inspector setups, registers them, wires handlers and loads
 * saved settings from PlayerPrefs. Update then polls the pause key and re-lays out the widgets
 * each frame. PauseGame fills musicVolume and timeScaleState and ResumeGame writes them back, so
 * every pause must be paired with a resume. Settings edits live only in the widgets until Save
 * writes them to PlayerPrefs and applies them; Cancel reloads them from PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// Needs SettingsScreen, ConfirmSettings, Skin and each Sound assigned in the inspector, because
/// Start and the pause path read them directly.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public GUISSettings SettingsScreen;
    public KeyCode PauseKey = KeyCode.Escape;
    public bool Paused;
    /// <summary>
    /// Must hold the styles "Dim", "PauseTitle", "ButtonResume", "ButtonRestart", "ButtonSettings",
    /// "ButtonMainMenu" and "ButtonQuit", each with a normal background texture, since button
    /// rectangles are sized from those textures.
    /// </summary>
    public GUISkin Skin;
    /// <summary>
    /// Multiplier applied to the music volume while paused; for example 0.8 with a factor of 0.5
    /// plays at 0.4 until resume, and 1 leaves the music unchanged.
    /// </summary>
    public float MusicVolumeFactor = 1.0f;

    public GUISPauseConfirm ConfirmSettings;

    public Sound AcceptSound;
    public Sound BackSound;
    public Sound SelectSound;
    public Sound PauseSound;
    public Sound UnPauseSound;
    public Sound ClickSound;

    /// <summary>
    /// Unscaled music volume captured when pausing or saving settings, written back by ResumeGame
    /// and by settings Cancel.
    /// </summary>
    private float musicVolume;
    /// <summary>
    /// Time.timeScale from just before the pause, so resuming restores a value such as 0.5 rather
    /// than forcing 1.
    /// </summary>
    private float timeScaleState;
    /// <summary>
    /// Blur component added to the camera when pausing; destroyed on unpause or on Resume.
    /// </summary>
    private Component effect;
    /// <summary>
    /// Action the confirm box runs on OK; it is assigned in the same handler that shows the box,
    /// before any button can fire.
    /// </summary>
    private Action OK;
    private Action Cancel;
    private GarlavexSkin guiSkin;
    private GarlavexLabel guiFullscreenDimmer;

    private GarlavexButton settingsBack;
    private GarlavexWindow settingsWindow;

    private GarlavexButton settingsCancel;
    private GarlavexButton settingsSave;
    private GarlavexLabel settingsGraphicsLabel;
    private GarlavexLabel settingsGraphicsResult;
    private GarlavexDiscreteSlider settingsGraphicsSlider;
    private GarlavexLabel settingsScreenLabel;
    private GarlavexLabel settingsScreenResult;
    private GarlavexDiscreteSlider settingsScreenSlider;
    private GarlavexLabel settingsSoundLabel;
    private GarlavexSlider settingsSoundSlider;
    private GarlavexLabel settingsMusicLabel;
    private GarlavexSlider settingsMusicSlider;
    private GarlavexLabel settingsFullscreenLabel;
    private GarlavexToggle settingsFullscreenCheckbox;
    private GarlavexLabel settingsWindowLabel;
    /// <summary>
    /// Static, so every PauseMenu shares it; when false the pause key cannot open the menu, but
    /// PauseToGame does not check it, so a menu already open can still be closed.
    /// </summary>
    public static bool AllowPause = true;
    /// <summary>
    /// Snapshot of Screen.resolutions taken in Start; the screen slider's value is an index into
    /// this array.
    /// </summary>
    private Resolution[] resolutions;
    private GarlavexBox guiFrame;
    private GarlavexButton guiResume;
    private GarlavexButton guiRestart;
    private GarlavexButton guiSettings;
    private GarlavexButton guiMainMenu;
    private GarlavexButton guiQuit;
    private GarlavexCenterWidgets guiAlign;
    private GarlavexBox guiConfirmFrame;
    private GarlavexButton guiConfirmOk;
    private GarlavexButton guiConfirmCancel;
    private GarlavexCenterWidgets guiConfirmAlign;

    /// <summary>
    /// The order matters: resolutions must exist before CreateGUI builds the resolution slider, and
    /// widgets must exist before they are hidden, registered, bound or loaded.
    /// </summary>
    void Start()
    {

        // Read first because ResolutionSlider, called from CreateGUI, sizes its range from this
        // array.
        resolutions = Screen.resolutions;
        CreateGUI();
        HideGUI();
        HideConfirm();
        AddWidgets();
        BindEvents();
        ShowSettings(false);
        // Runs last so the saved values overwrite the defaults given at creation, including the
        // current-resolution index picked by ResolutionSlider.
        LoadSettings();
    }

    private void PlayAcceptSound(IGarlavexWidget sender)
    {
        AcceptSound.Play();
    }

    private void PlayBackSound(IGarlavexWidget sender)
    {
        BackSound.Play();
    }

    private void PlaySelectSound(IGarlavexWidget sender)
    {
        SelectSound.Play();
    }

    /// <summary>
    /// The back button and the window are both registered directly with GarlavexWidgetManager in
    /// AddWidgets, so both are switched together.
    /// </summary>
    private void ShowSettings(bool state)
    {
        settingsBack.enabled = state;
        settingsWindow.enabled = state;
    }

    /// <summary>
    /// Each button gets its action handler plus a sound handler; the confirm and pause-menu buttons
    /// are wired where they are created instead.
    /// </summary>
    private void BindEvents()
    {
        settingsBack.Pressed += On_SettingsBack_Pressed;
        settingsBack.Pressed += PlayBackSound;

        settingsCancel.Pressed += On_SettingsCancel_Pressed;
        settingsCancel.Pressed += PlayBackSound;

        settingsGraphicsSlider.ValueChanged += On_SettingsGraphicsSlider_ValueChanged;
        settingsScreenSlider.ValueChanged += On_SettingsScreenSlider_ValueChanged;
        settingsSoundSlider.ValueChanged += On_SettingsSoundSlider_ValueChanged;
        settingsMusicSlider.ValueChanged += On_SettingsMusicSlider_ValueChanged;
        settingsFullscreenCheckbox.ValueChanged += On_SettingsFullscreenCheckbox_ValueChanged;

        settingsSave.Pressed += On_SettingsSave_Pressed;
        settingsSave.Pressed += PlaySelectSound;

    }

    /// <summary>
    /// Leaves without reloading from PlayerPrefs, so unsaved slider edits stay in the widgets and
    /// show again next time, unlike Cancel.
    /// </summary>
    private void On_SettingsBack_Pressed(IGarlavexWidget sender)
    {
        ShowSettings(false);
        ShowGUI();
    }

    /// <summary>
    /// Persists, applies, then re-derives the paused music level. ApplySettings sets the music to
    /// the slider value, that value becomes the one Resume restores, and the factor is applied
    /// again because the game is still paused; slider 0.6 with factor 0.5 stores 0.6 and plays 0.3.
    /// </summary>
    private void On_SettingsSave_Pressed(IGarlavexWidget sender)
    {

        SaveSettings();
        ApplySettings();
        musicVolume = Sound.MusicVolume;
        Sound.MusicVolume *= MusicVolumeFactor;

        UpdateGraphicsAndScreenText();
    }

    /// <summary>
    /// Refreshes both result labels at once; it does the same work as UpdateScreenResult plus
    /// UpdateGraphicsResult.
    /// </summary>
    private void UpdateGraphicsAndScreenText()
    {
        Resolution newResolution = resolutions[settingsScreenSlider.value];
        settingsScreenResult.content.text = string.Concat(newResolution.width, "x", newResolution.height, " @ ", newResolution.refreshRate, "Hz");
        settingsGraphicsResult.content.text = ((QualityLevel)settingsGraphicsSlider.value).ToString();
    }

    /// <summary>
    /// The graphics slider's integer value is cast straight to QualityLevel, and the screen
    /// slider's value indexes resolutions.
    /// </summary>
    private void ApplySettings()
    {
        QualitySettings.currentLevel = (QualityLevel)settingsGraphicsSlider.value;

        Resolution r = resolutions[settingsScreenSlider.value];

        // Fullscreen comes from the checkbox and refresh rate from the chosen entry, so one call
        // changes size, mode and rate together.
        Screen.SetResolution(r.width, r.height, settingsFullscreenCheckbox.toggleValue, r.refreshRate);

        Sound.SoundVolume = settingsSoundSlider.value;
        Sound.MusicVolume = settingsMusicSlider.value;
    }

    /// <summary>
    /// Restores widget values from PlayerPrefs without applying them to the screen or sound.
    /// </summary>
    private void LoadSettings()
    {

        Resolution r = new Resolution();

        r.width = PlayerPrefs.GetInt("ScreenWidth");
        r.height = PlayerPrefs.GetInt("ScreenHeight");
        r.refreshRate = PlayerPrefs.GetInt("Refresh");

        // Falls back to index 0 when no saved width and height match, which includes the case
        // where the keys are absent and GetInt returns 0.
        int resolutionId = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Keeps the last size match and stops early only on an exact refresh match. With
            // [1280x720@60, 1920x1080@60, 1920x1080@144], a saved 1920x1080@60 stops at 1, while a
            // saved 1920x1080@75 ends at 2.
            if (resolutions[i].width == r.width && resolutions[i].height == r.height)
            {
                resolutionId = i;
                if (resolutions[i].refreshRate == r.refreshRate)
                {
                    break;
                }
            }
        }

        settingsScreenSlider.value = resolutionId;

        settingsSoundSlider.value = PlayerPrefs.GetFloat("SoundLevel");
        settingsMusicSlider.value = PlayerPrefs.GetFloat("MusicLevel");

        // Any non-zero stored value means fullscreen; a missing key reads as 0, which means
        // windowed.
        settingsFullscreenCheckbox.toggleValue = !(PlayerPrefs.GetInt("Fullscreen") == 0);


        // SaveSettings stores the quality as its enum name, so it is parsed by name back into the
        // slider's integer index.
        settingsGraphicsSlider.value = (int)Enum.Parse(typeof(QualityLevel), PlayerPrefs.GetString("Quality"));

        UpdateGraphicsAndScreenText();
    }

    /// <summary>
    /// Keys and encodings here must match LoadSettings: resolution fields as ints, quality as an
    /// enum name, and fullscreen as 1 or 0.
    /// </summary>
    private void SaveSettings()
    {
        Resolution newResolution = resolutions[settingsScreenSlider.value];
        QualityLevel newQuality = (QualityLevel)settingsGraphicsSlider.value;


        PlayerPrefs.SetInt("ScreenWidth", newResolution.width);
        PlayerPrefs.SetInt("ScreenHeight", newResolution.height);
        PlayerPrefs.SetInt("Refresh", newResolution.refreshRate);
        PlayerPrefs.SetString("Quality", newQuality.ToString());
        PlayerPrefs.SetInt("Fullscreen", settingsFullscreenCheckbox.toggleValue ? 1 : 0);

        PlayerPrefs.SetFloat("SoundLevel", settingsSoundSlider.value);
        PlayerPrefs.SetFloat("MusicLevel", settingsMusicSlider.value);
    }

    /// <summary>
    /// Writes back the unscaled volume, reloads the saved slider values, then scales again. Since
    /// LoadSettings does not touch Sound, the result is musicVolume × factor, the same level as
    /// when the pause began.
    /// </summary>
    private void On_SettingsCancel_Pressed(IGarlavexWidget sender)
    {
        Sound.MusicVolume = musicVolume;
        LoadSettings();
        Sound.MusicVolume *= MusicVolumeFactor;
        ShowSettings(false);
        ShowGUI();
    }

    private void On_SettingsProfile_Pressed(IGarlavexWidget sender)
    {
    }

    private void On_SettingsFullscreenCheckbox_ValueChanged(IGarlavexWidget sender, bool value)
    {

    }

    private void On_SettingsMusicSlider_ValueChanged(IGarlavexWidget sender, float property)
    {

    }

    private void On_SettingsSoundSlider_ValueChanged(IGarlavexWidget sender, float property)
    {

    }

    /// <summary>
    /// Only refreshes the preview label; nothing is applied until Save.
    /// </summary>
    private void On_SettingsScreenSlider_ValueChanged(IGarlavexWidget sender, int property)
    {
        UpdateScreenResult();
    }

    /// <summary>
    /// Only the label changes here; QualitySettings is changed in ApplySettings.
    /// </summary>
    private void On_SettingsGraphicsSlider_ValueChanged(IGarlavexWidget sender, int property)
    {
        UpdateGraphicsResult();
    }

    private void UpdateScreenResult()
    {
        Resolution newResolution = resolutions[settingsScreenSlider.value];
        // Formats the chosen entry, for example "1920x1080 @ 60Hz".
        settingsScreenResult.content.text = string.Concat(newResolution.width, "x", newResolution.height, " @ ", newResolution.refreshRate, "Hz");
    }

    private void UpdateGraphicsResult()
    {
        settingsGraphicsResult.content.text = ((QualityLevel)settingsGraphicsSlider.value).ToString();
    }

    /// <summary>
    /// The back button and the window go to the global manager; every other settings control is
    /// placed inside settingsWindow.
    /// </summary>
    private void AddWidgets()
    {
        GarlavexWidgetManager.AddWidget(settingsBack);
        GarlavexWidgetManager.AddWidget(settingsWindow);

        settingsWindow.AddWidget(settingsCancel);
        settingsWindow.AddWidget(settingsSave);
        settingsWindow.AddWidget(settingsGraphicsLabel);
        settingsWindow.AddWidget(settingsGraphicsResult);
        settingsWindow.AddWidget(settingsGraphicsSlider);
        settingsWindow.AddWidget(settingsScreenLabel);
        settingsWindow.AddWidget(settingsScreenResult);
        settingsWindow.AddWidget(settingsScreenSlider);
        settingsWindow.AddWidget(settingsSoundLabel);
        settingsWindow.AddWidget(settingsSoundSlider);
        settingsWindow.AddWidget(settingsMusicLabel);
        settingsWindow.AddWidget(settingsMusicSlider);
        settingsWindow.AddWidget(settingsFullscreenLabel);
        settingsWindow.AddWidget(settingsFullscreenCheckbox);
        settingsWindow.AddWidget(settingsWindowLabel);
    }

    /// <summary>
    /// Builds the dimmer, the pause menu and the confirm box, then registers guiSkin after the two
    /// menus have been added to it; the settings widgets are registered later, in AddWidgets.
    /// </summary>
    private void CreateGUI()
    {
        guiSkin = new GarlavexSkin();



        guiFullscreenDimmer = new GarlavexLabel();
        guiFullscreenDimmer.style = Skin.GetStyle("Dim");
        guiFullscreenDimmer.content = new GUIContent();
        // Starts 10 units beyond the top-left corner and, with the added 10, ends exactly at the
        // right and bottom edges; a width of 1280 spans x from -10 to 1280.
        guiFullscreenDimmer.position = new Rect(-10, -10, GarlavexWidgetManager.Width + 10, GarlavexWidgetManager.Height + 10);
        guiFullscreenDimmer.enabled = false;

        GarlavexWidgetManager.AddWidget(guiFullscreenDimmer);

        CreatePauseMenuGUI();
        CreateConfirmMenuGUI();
        CreateSettingsGUI();
        GarlavexWidgetManager.AddWidget(guiSkin);
    }

    /// <summary>
    /// Called every frame, so every rectangle is recomputed from the setups and from
    /// GarlavexWidgetManager's current size and aspect ratio.
    /// </summary>
    private void RepositionGUI()
    {
        //Settings
        settingsBack.position = Position(SettingsScreen.BackButton.Position);
        settingsWindow.position = Position(SettingsScreen.Window.Position);

        settingsCancel.position = Position(SettingsScreen.CancelButton.Position);
        settingsSave.position = Position(SettingsScreen.SaveButton.Position);
        settingsGraphicsLabel.position = Position(SettingsScreen.GraphicsLabel.Position);
        settingsGraphicsResult.position = Position(SettingsScreen.GraphicsResult.Position);
        settingsGraphicsSlider.position = Position(SettingsScreen.GraphicsSlider.Position);
        settingsScreenLabel.position = Position(SettingsScreen.ScreenLabel.Position);
        settingsScreenResult.position = Position(SettingsScreen.ScreenResult.Position);
        settingsScreenSlider.position = Position(SettingsScreen.ScreenSlider.Position);
        settingsSoundLabel.position = Position(SettingsScreen.SoundLabel.Position);
        settingsSoundSlider.position = Position(SettingsScreen.SoundSlider.Position);
        settingsMusicLabel.position = Position(SettingsScreen.MusicLabel.Position);
        settingsMusicSlider.position = Position(SettingsScreen.MusicSlider.Position);
        settingsFullscreenLabel.position = Position(SettingsScreen.FullscreenLabel.Position);
        settingsFullscreenCheckbox.position = Position(SettingsScreen.FullscreenCheckbox.Position);
        settingsWindowLabel.position = Position(SettingsScreen.SettingsLabel.Position);
        //Pause Menu
        guiFullscreenDimmer.position = new Rect(-10, -10, GarlavexWidgetManager.Width + 10, GarlavexWidgetManager.Height + 10);

        guiConfirmAlign.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);
        guiConfirmFrame.position = Position(ConfirmSettings.Frame.Position);
        guiConfirmOk.position = Position(ConfirmSettings.OkButton.Position);
        guiConfirmCancel.position = Position(ConfirmSettings.CancelButton.Position);

        float maxQuitMainMenuWidth = Mathf.Max(Skin.GetStyle("ButtonQuit").normal.background.width, Skin.GetStyle("ButtonMainMenu").normal.background.width);
        float maxRestartResumeWidth = Mathf.Max(Skin.GetStyle("ButtonRestart").normal.background.width, Skin.GetStyle("ButtonResume").normal.background.width);
        float maxButtonWidth = Mathf.Max(maxQuitMainMenuWidth, maxRestartResumeWidth);
        // Half the widest button width becomes a shared centre line.
        float buttonXOffset = maxButtonWidth / 2;

        guiFrame.position = new Rect(0, 0, guiFrame.style.normal.background.width, guiFrame.style.normal.background.height);

        // Each button starts at the centre line minus half its own width. With a widest button of
        // 300 and a Resume button of 200, the offset is 150 and Resume spans x 50–250, centred on
        // 150. Rows sit 70 units apart from y 150.
        guiResume.position = new Rect(buttonXOffset - guiResume.enabledStyle.normal.background.width / 2, 150, guiResume.enabledStyle.normal.background.width, guiResume.enabledStyle.normal.background.height);
        guiRestart.position = new Rect(buttonXOffset - guiRestart.enabledStyle.normal.background.width / 2, 220, guiRestart.enabledStyle.normal.background.width, guiRestart.enabledStyle.normal.background.height);
        guiSettings.position = new Rect(buttonXOffset - guiSettings.enabledStyle.normal.background.width / 2, 290, guiSettings.enabledStyle.normal.background.width, guiSettings.enabledStyle.normal.background.height);
        guiMainMenu.position = new Rect(buttonXOffset - guiMainMenu.enabledStyle.normal.background.width / 2, 360, guiMainMenu.enabledStyle.normal.background.width, guiMainMenu.enabledStyle.normal.background.height);
        guiQuit.position = new Rect(buttonXOffset - guiQuit.enabledStyle.normal.background.width / 2, 430, guiQuit.enabledStyle.normal.background.width, guiQuit.enabledStyle.normal.background.height);

        guiAlign.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);
    }


    /// <summary>
    /// Copies every field from the setup onto a new widget; the rectangle is resolved for the
    /// current aspect ratio through Position.
    /// </summary>
    private GarlavexDiscreteSlider DiscreteSlider(GUIDiscreteSliderSetup setup)
    {
        GarlavexDiscreteSlider slider = new GarlavexDiscreteSlider();

        slider.thumb = setup.ThumbStyle;
        slider.slider = setup.SliderStyle;
        slider.size = setup.Size;
        slider.start = setup.Start;
        slider.end = setup.End;
        slider.value = setup.Value;
        slider.id = setup.Id;
        slider.isHorizontal = setup.Horizontal;
        slider.position = Position(setup.Position);

        return slider;
    }

    /// <summary>
    /// Title content goes through Content, so a title tooltip gets the same prefix handling as
    /// other widgets.
    /// </summary>
    private GarlavexWindow Window(GUIWindowSetup setup)
    {
        GarlavexWindow window = new GarlavexWindow();

        window.position = Position(setup.Position);
        window.WindowStyle = setup.Style;
        window.TitleContent = Content(setup.Content);
        window.Movable = setup.Movable;
        return window;
    }

    private GarlavexToggle Toggle(GUIBaseSetup setup)
    {
        GarlavexToggle toggle = new GarlavexToggle();

        toggle.style = setup.Style;
        toggle.content = Content(setup.Content);
        toggle.position = Position(setup.Position);

        return toggle;
    }

    private GarlavexSlider Slider(GUISliderSetup setup)
    {
        GarlavexSlider slider = new GarlavexSlider();

        slider.thumb = setup.ThumbStyle;
        slider.slider = setup.SliderStyle;
        slider.size = setup.Size;
        slider.start = setup.Start;
        slider.end = setup.End;
        slider.value = setup.Value;
        slider.id = setup.Id;
        slider.isHorizontal = setup.Horizontal;
        slider.position = Position(setup.Position);

        return slider;
    }

    private GarlavexLabel Label(GUIBaseSetup setup)
    {
        GarlavexLabel label = new GarlavexLabel();

        label.content = Content(setup.Content);
        label.position = Position(setup.Position);
        label.style = setup.Style;

        return label;
    }

    /// <summary>
    /// Builds a new GUIContent from src and adds TimedTooltip.TooltipPrefix only to a non-empty
    /// tooltip that does not already start with it. "Save" becomes the prefix plus "Save", an
    /// already prefixed tooltip is left as is, and a null or empty one stays unchanged.
    /// </summary>
    private GUIContent Content(GUIContent src)
    {
        GUIContent result = new GUIContent(src);
        if (!string.IsNullOrEmpty(result.tooltip) && result.tooltip[0] != TimedTooltip.TooltipPrefix)
        {
            result.tooltip = TimedTooltip.TooltipPrefix + result.tooltip;
        }
        return result;
    }

    /// <summary>
    /// Resolves a setup position into a rectangle for GarlavexWidgetManager's current aspect ratio.
    /// </summary>
    static private Rect Position(AspectRatioPosition pos)
    {
        return pos.GetPosition(GarlavexWidgetManager.AspectRatio);
    }

    private GarlavexButton Button(GUIBaseSetup setup)
    {
        GarlavexButton button = new GarlavexButton();
        button.content = Content(setup.Content);
        button.position = Position(setup.Position);
        button.enabledStyle = setup.Style;

        return button;
    }

    private void CreateSettingsGUI()
    {
        settingsBack = Button(SettingsScreen.BackButton);
        settingsWindow = Window(SettingsScreen.Window);

        settingsCancel = Button(SettingsScreen.CancelButton);
        settingsSave = Button(SettingsScreen.SaveButton);
        settingsGraphicsLabel = Label(SettingsScreen.GraphicsLabel);
        settingsGraphicsResult = Label(SettingsScreen.GraphicsResult);
        settingsGraphicsSlider = DiscreteSlider(SettingsScreen.GraphicsSlider);
        settingsScreenLabel = Label(SettingsScreen.ScreenLabel);
        settingsScreenResult = Label(SettingsScreen.ScreenResult);
        settingsScreenSlider = ResolutionSlider(SettingsScreen.ScreenSlider);
        settingsSoundLabel = Label(SettingsScreen.SoundLabel);
        settingsSoundSlider = Slider(SettingsScreen.SoundSlider);
        settingsMusicLabel = Label(SettingsScreen.MusicLabel);
        settingsMusicSlider = Slider(SettingsScreen.MusicSlider);
        settingsFullscreenLabel = Label(SettingsScreen.FullscreenLabel);

        settingsFullscreenCheckbox = Toggle(SettingsScreen.FullscreenCheckbox);
        settingsWindowLabel = Label(SettingsScreen.SettingsLabel);
    }

    /// <summary>
    /// Replaces the setup's range with one that spans the resolutions array, with a step of 1, and
    /// starts on the index of the current resolution.
    /// </summary>
    private GarlavexDiscreteSlider ResolutionSlider(GUIDiscreteSliderSetup setup)
    {
        setup.Start = 0;
        setup.End = resolutions.Length;
        setup.Size = 1;
        setup.Value = GetResolutionId();

        return DiscreteSlider(setup);
    }

    /// <summary>
    /// Matches with Equals on the Resolution struct, so width, height and refresh rate must all
    /// agree; returns 0 when nothing matches.
    /// </summary>
    private int GetResolutionId()
    {
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].Equals(Screen.currentResolution))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// The frame, OK and Cancel widgets are centred as a group by guiConfirmAlign; their handlers
    /// only dispatch to whatever OK and Cancel hold at the time of the press.
    /// </summary>
    private void CreateConfirmMenuGUI()
    {
        guiConfirmFrame = new GarlavexBox();
        guiConfirmFrame.style = ConfirmSettings.Frame.Style.GUIStyle;
        guiConfirmFrame.content = ConfirmSettings.Frame.Content;
        guiConfirmFrame.position = Position(ConfirmSettings.Frame.Position);

        guiConfirmOk = Button(ConfirmSettings.OkButton);
        guiConfirmCancel = Button(ConfirmSettings.CancelButton);

        guiConfirmAlign = new GarlavexCenterWidgets();
        guiConfirmAlign.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);

        guiConfirmAlign.AddWidget(guiConfirmFrame);
        guiConfirmAlign.AddWidget(guiConfirmOk);
        guiConfirmAlign.AddWidget(guiConfirmCancel);


        guiConfirmOk.Pressed += OnOK;
        guiConfirmCancel.Pressed += OnCancel;

        guiSkin.AddWidget(guiConfirmAlign);
    }

    /// <summary>
    /// Builds the pause column inside a centring container; the x offsets use the same centre-line
    /// arithmetic as RepositionGUI, so both must stay in step.
    /// </summary>
    private void CreatePauseMenuGUI()
    {
        float maxQuitMainMenuWidth = Mathf.Max(Skin.GetStyle("ButtonQuit").normal.background.width, Skin.GetStyle("ButtonMainMenu").normal.background.width);
        float maxRestartResumeWidth = Mathf.Max(Skin.GetStyle("ButtonRestart").normal.background.width, Skin.GetStyle("ButtonResume").normal.background.width);
        float maxButtonWidth = Mathf.Max(maxQuitMainMenuWidth, maxRestartResumeWidth);
        float buttonXOffset = maxButtonWidth / 2;

        float yPos = 0;

        guiFrame = new GarlavexBox();
        guiFrame.content = new GUIContent();
        guiFrame.style = Skin.GetStyle("PauseTitle");
        guiFrame.position = new Rect(0, yPos, guiFrame.style.normal.background.width, guiFrame.style.normal.background.height);
        yPos += guiFrame.style.normal.background.height + 20;
        guiResume = new GarlavexButton();
        guiResume.enabledStyle = Skin.GetStyle("ButtonResume");
        guiResume.content = new GUIContent();
        guiResume.position = new Rect(buttonXOffset - guiResume.enabledStyle.normal.background.width / 2, 150, guiResume.enabledStyle.normal.background.width, guiResume.enabledStyle.normal.background.height);
        guiResume.Pressed += OnResumeGame;
        yPos += guiResume.enabledStyle.normal.background.height + 10;
        guiRestart = new GarlavexButton();
        guiRestart.enabledStyle = Skin.GetStyle("ButtonRestart");
        guiRestart.content = new GUIContent();
        guiRestart.position = new Rect(buttonXOffset - guiRestart.enabledStyle.normal.background.width / 2, 220, guiRestart.enabledStyle.normal.background.width, guiRestart.enabledStyle.normal.background.height);
        guiRestart.Pressed += OnRestartLevel;
        yPos += guiRestart.enabledStyle.normal.background.height + 10;
        guiSettings = new GarlavexButton();
        guiSettings.enabledStyle = Skin.GetStyle("ButtonSettings");
        guiSettings.content = new GUIContent();
        guiSettings.position = new Rect(buttonXOffset - guiSettings.enabledStyle.normal.background.width / 2, 290, guiSettings.enabledStyle.normal.background.width, guiSettings.enabledStyle.normal.background.height);
        guiSettings.Pressed += OnSettings;
        yPos += guiSettings.enabledStyle.normal.background.height + 10;
        guiMainMenu = new GarlavexButton();
        guiMainMenu.enabledStyle = Skin.GetStyle("ButtonMainMenu");
        guiMainMenu.content = new GUIContent();
        guiMainMenu.position = new Rect(buttonXOffset - guiMainMenu.enabledStyle.normal.background.width / 2, 360, guiMainMenu.enabledStyle.normal.background.width, guiMainMenu.enabledStyle.normal.background.height);
        guiMainMenu.Pressed += OnMainMenu;
        yPos += guiMainMenu.enabledStyle.normal.background.height + 10;
        guiQuit = new GarlavexButton();
        guiQuit.enabledStyle = Skin.GetStyle("ButtonQuit");
        guiQuit.content = new GUIContent();
        guiQuit.position = new Rect(buttonXOffset - guiQuit.enabledStyle.normal.background.width / 2, 430, guiQuit.enabledStyle.normal.background.width, guiQuit.enabledStyle.normal.background.height);
        guiQuit.Pressed += OnQuit;

        guiAlign = new GarlavexCenterWidgets();
        guiAlign.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);

        guiAlign.AddWidget(guiFrame);
        guiAlign.AddWidget(guiResume);
        guiAlign.AddWidget(guiSettings);
        guiAlign.AddWidget(guiRestart);
        guiAlign.AddWidget(guiMainMenu);
        guiAlign.AddWidget(guiQuit);

        guiSkin.AddWidget(guiAlign);
    }

    /// <summary>
    /// Hides the box before running the action, so actions such as RestartOK or QuitOK run with the
    /// box already gone.
    /// </summary>
    private void OnOK(IGarlavexWidget sender)
    {
        HideConfirm();
        OK();
    }

    /// <summary>
    /// The order matters for the cursor. ShowGUI makes it visible, HideConfirm hides it again, and
    /// the Cancel action (DefaultCancel) shows it once more, so any other Cancel action must
    /// restore the cursor itself.
    /// </summary>
    private void OnCancel(IGarlavexWidget sender)
    {
        ShowGUI();
        HideConfirm();
        Cancel();
    }

    private void HideConfirm()
    {
        guiConfirmAlign.enabled = false;
        Cursor.Visible = false;
    }

    /// <summary>
    /// The title text is written into the frame's shared content before the box is enabled.
    /// </summary>
    private void ShowConfirm(string title)
    {
        guiConfirmFrame.content.text = title;
        guiConfirmAlign.enabled = true;
        Cursor.Visible = true;
    }

    /// <summary>
    /// Goes through ResumeGame directly, so Paused is cleared there and the blur and dimmer are
    /// removed here.
    /// </summary>
    private void OnResumeGame(IGarlavexWidget sender)
    {
        HideGUI();
        ResumeGame();
        if (effect != null)
        {
            Destroy(effect);
        }

        guiFullscreenDimmer.enabled = false;
    }

    /// <summary>
    /// The pause menu is hidden while the box is up; Cancel brings it back through OnCancel.
    /// </summary>
    private void OnRestartLevel(IGarlavexWidget sender)
    {
        HideGUI();
        ShowConfirm("Would you like to restart the level?");
        OK = RestartOK;
        Cancel = DefaultCancel;
        ClickSound.Play();
    }

    /// <summary>
    /// Cursor is made visible again because HideGUI hides it.
    /// </summary>
    private void OnSettings(IGarlavexWidget sender)
    {
        HideGUI();
        ShowSettings(true);
        Cursor.Visible = true;
    }

    private void DefaultCancel()
    {
        Cursor.Visible = true; 
    }

    /// <summary>
    /// Time.timeScale is static and survives a level load, so it is restored before reloading to
    /// avoid starting the level frozen at 0.
    /// </summary>
    private void RestartOK()
    {
        ResumeGame();
        guiFullscreenDimmer.enabled = false;
        Application.LoadLevel(Application.loadedLevel);
    }

    private void OnMainMenu(IGarlavexWidget sender)
    {
        HideGUI();
        ShowConfirm("Go back to the main menu?");
        OK = MainMenuOK;
        Cancel = DefaultCancel;
        ClickSound.Play();
    }

    private void MainMenuOK()
    {
        ResumeGame();
        guiFullscreenDimmer.enabled = false;
        // Resumes first for the same timeScale reason; "MenuLoader" must be a scene in the build.
        Application.LoadLevel("MenuLoader");
    }

    private void OnQuit(IGarlavexWidget sender)
    {
        HideGUI();
        ShowConfirm("Do you want to quit to desktop?");
        OK = QuitOK;
        Cancel = DefaultCancel;
        ClickSound.Play();
    }

    /// <summary>
    /// ResumeGame runs first, so music, time scale and the game timer are restored before the
    /// application exits.
    /// </summary>
    private void QuitOK()
    {
        ResumeGame();
        Application.Quit();
    }

    /// <summary>
    /// The two branches exclude each other, so one key press either pauses or unpauses. Unpausing
    /// from any sub-screen also closes the settings window and the confirm box.
    /// </summary>
    void Update()
    {
        if (GameToPause())
        {
            PauseGame();
            ShowGUI();
            guiFullscreenDimmer.enabled = true;
        }
        else if (PauseToGame())
        {
            ShowSettings(false);
            ResumeGame();
            HideGUI();
            HideConfirm();
            guiFullscreenDimmer.enabled = false;
        }

        // Layout is recomputed every frame, so widget rectangles follow changes to
        // GarlavexWidgetManager's size and aspect ratio.
        RepositionGUI();
        guiConfirmFrame.position = Position(ConfirmSettings.Frame.Position);
        guiConfirmOk.position = Position(ConfirmSettings.OkButton.Position);
        guiConfirmCancel.position = Position(ConfirmSettings.CancelButton.Position);
    }

    bool GameToPause()
    {
        // Pausing needs the key pressed this frame, no pause already active, AllowPause set, and
        // RepairPod.ConsumedInput false.
        bool pause = Input.GetKeyDown(PauseKey) && !Paused && AllowPause && !RepairPod.ConsumedInput;
        if (pause)
        {
            Paused = true;
            // The blur is added by component name to the camera chosen by FindCamera and kept in
            // effect so it can be destroyed later.
            effect = FindCamera().gameObject.AddComponent("BlurEffect") as BlurEffect;
        }

        return pause;
    }

    /// <summary>
    /// Prefers Camera.mainCamera, then FixedCameraTrigger.Current.ghostCamera, and otherwise logs
    /// an error and returns null.
    /// </summary>
    private Camera FindCamera()
    {
        Camera result = null;


        if (Camera.mainCamera != null)
        {
            result = Camera.mainCamera;
        }
        else if (FixedCameraTrigger.Current != null)
        {
            result = FixedCameraTrigger.Current.ghostCamera;
        }
        else
        {
            Debug.LogError("Found no suitable camera", this);
        }

        return result;
    }

    /// <summary>
    /// Only Paused is checked, so the key unpauses even when AllowPause is false.
    /// </summary>
    bool PauseToGame()
    {
        bool unpause = Input.GetKeyDown(PauseKey) && Paused;
        if (unpause)
        {
            Paused = false;
            if (effect != null) Destroy(effect);
        }

        return unpause;
    }

    /// <summary>
    /// The unscaled volume and time scale must be cached before they are changed, since ResumeGame
    /// writes these cached values back.
    /// </summary>
    void PauseGame()
    {
        musicVolume = Sound.MusicVolume;
        Sound.MusicVolume *= MusicVolumeFactor;
        timeScaleState = Time.timeScale;
        Time.timeScale = 0;
        GameTimer.Pause();
        PauseSound.Play();
    }

    /// <summary>
    /// Restores the values cached by PauseGame or by settings Save, and also clears Paused so the
    /// pause key can pause again.
    /// </summary>
    void ResumeGame()
    {
        Sound.MusicVolume = musicVolume;
        Time.timeScale = timeScaleState;
        Paused = false;
        GameTimer.Resume();
        UnPauseSound.Play();
    }

    /// <summary>
    /// Hides only the button column and the cursor; the dimmer, confirm box and settings window are
    /// switched separately.
    /// </summary>
    void HideGUI()
    {
        guiAlign.enabled = false;
        Cursor.Visible = false;
    }

    void ShowGUI()
    {
        guiAlign.enabled = true;
        Cursor.Visible = true;
    }
}
