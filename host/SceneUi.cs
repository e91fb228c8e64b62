// Buttons, by the name `click NAME` takes (the page that holds them; * = only while it is open):
//   menu:          ButtonStartIgnition, ButtonAddPiece, ButtonAddPeople, ButtonPlanets, SpinnerOpenButton,
//                  ButtonOpenCustomizationPage, ButtonOpenMarsLockedTutorial, ButtonOpenRankPage,
//                  ButtonOpenSettings, ButtonOpenTutorial (top buttons)
//   countdown and flight: ButtonPause, ButtonUnpause*
//   customization: ButtonCloseCustomizationPage*, ButtonOpenGachaPage*, ButtonItem<item name>* (one per item)
//   gacha:         ButtonBuyGacha*, ButtonCloseGachaPage*
//   settings:      ButtonToggleAudio*, ButtonRateThisApp*, ButtonRestorePurchases*, ButtonPurchaseNoAds*,
//                  SocialButtonSignin*, SocialButtonLeaderboard*, SocialButtonAchievements*,
//                  PopupOpenButtonCredits*, PopupCloseButtonCredits*, ButtonCloseSettings*
//   game over:     ButtonRestart*, ButtonShowRewardedVideo*, ButtonCloseAdResult*, ButtonShareScreenshot*,
//                  ButtonOpenFacebook*, SocialButtonLeaderboardGameOver*, SocialButtonAchievementsGameOver*
//   spinner:       ButtonActivateSpinThroughVideo*, SpinnerButtonCollect*, ButtonCloseSpinnerAdResult*,
//                  ButtonCloseSpinnerPage*
//   other pages:   ButtonCollect* (welcome), ButtonExit*, ButtonCloseQuitDialog* (quit dialog),
//                  ButtonCloseTutorial*, ButtonCloseMarsLockedTutorial*, ButtonCloseRankPage*,
//                  PopupOpenButtonRankInfo*, PopupCloseButtonRankInfo*, ButtonCloseRankUpPage*
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The UI of a game scene, as the editor scene joins it: the canvas with IngameUIManager and every
/// page it names, the HUD, countdown, success indicator, spinner, gacha, popups and the prefabs the
/// pages spawn. Pages sit on an active root (their coroutines run there) and show or hide their
/// content; every closed page starts with its content inactive.
/// </summary>
static partial class Scenes
{
    /// <summary>
    /// Builds the whole UI in one pass and writes each piece into IngameUIManager's fields as it
    /// goes. Order matters where one builder needs a text or transform that another has made, as
    /// with the tap-to-start text, the engine count texts and the popup openers.
    /// </summary>
    static void BuildUi(SceneContext ctx)
    {
        // The EventSystem sits at the scene root, apart from the canvas. Program reaches it
        // through EventSystem.current to set the hovered object on a press.
        Kit.Make<EventSystem>("EventSystem");
        // The canvas is a plain UI element at the root, and every page, display and popup below is
        // a direct or nested child of it.
        var canvas = Kit.Ui("Canvas", null).transform;
        // PopupManager makes its stack in Start, which must come before IngameUIManager.Start
        // clears it for the welcome page: Start runs in creation order.
        Kit.Make<PopupManager>("PopupManager", canvas);
        var ui = Kit.Make<IngameUIManager>("IngameUIManager", canvas);

        // The score text lives under a Hud element and carries the ScoreDisplay that is handed
        // that same text.
        var score = Kit.Text("ScoreText", Kit.Ui("Hud", canvas).transform, "0");
        score.gameObject.AddComponent<ScoreDisplay>().m_text = score;
        ui.CoinDisplay = UiCoinDisplay(canvas);
        ui.PeopleDisplay = UiPeopleDisplay(canvas);
        // UiTopButtons wires its settings and tutorial buttons to this same manager, which is why
        // it takes ui as well as the canvas.
        ui.TopButtons = UiTopButtons(ui, canvas);

        // The planet welcome starts inactive, with one 0.3 s clip that is also its Animation's
        // default clip.
        ui.m_planetWelcome = Kit.Ui("PlanetWelcome", canvas, false);
        Kit.Anim(ui.m_planetWelcome, Kit.Clip("PlanetWelcome", 0.3f));
        ui.m_planetText = Kit.Text("PlanetText", ui.m_planetWelcome.transform);
        var fade = ui.m_planetText.gameObject.AddComponent<ColorFadeEffect>();
        // The fade is given the planet text only; its sprite and image arrays are empty, not null.
        fade.m_sprites = new SpriteRenderer[0];
        fade.m_images = new Image[0];
        fade.m_texts = new[] { ui.m_planetText };
        // Next to the colonist count, a colonization asset: lost passengers only count once Mars
        // is enabled, though the rocket always holds the free first one.
        ui.m_dead = Kit.Ui("Dead", ui.PeopleDisplay.transform, false);
        // The lost-passengers marker is a child of PeopleDisplay, so it is hidden whenever that
        // display is, as well as by its own inactive flag.
        Kit.Text("DeadText", ui.m_dead.transform, "PASSENGERS LOST");

        // The spinner page looks for the open button in its Start, before the button may hide
        // itself in its own Start.
        UiSpinnerPage(canvas);
        // The main page hands back, through out parameters, the engine count text for
        // m_enginePieceCountTexts and the tap-to-start text that the countdown needs.
        ui.MainPage = UiMainPage(ui, canvas, out var engineText, out var tapToStart);
        // ButtonPlanets is read back from the main page's planets button, which is built inactive.
        ui.ButtonPlanets = ui.MainPage.m_buttonPlanets.GetComponent<ButtonPlanets>();
        // The colonization assets are the group holding ButtonAddPeople and PeopleInRocket, plus
        // the people display. The Mars-locked tutorial button is the one asset on the other side.
        ui.m_colonizationAssets = new[] { ui.MainPage.m_buttonAddPeople.transform.parent.gameObject, ui.PeopleDisplay.gameObject };
        ui.m_notColonizationAssets = new[] { ui.MainPage.m_buttonMarsTutorial };

        UiCountdown(canvas, tapToStart);
        UiSuccessIndicator(canvas);
        ui.CustomizationPage = UiCustomizationPage(ui, canvas);
        // The gacha page takes the scene context for its main camera object.
        ui.GachaPage = UiGachaPage(ctx, canvas);
        ui.GameOverPage = UiGameOverPage(ui, canvas);
        ui.RankPage = UiRankPage(canvas);
        ui.RankUpPage = UiRankUpPage(canvas);
        ui.WelcomePage = UiWelcomePage(canvas);
        ui.TutorialViewer = UiTutorialViewer(canvas);
        ui.MarsLockedTutorial = UiMarsLockedTutorial(canvas, out var marsEngineText);
        // Index 0 is the main page's count and index 1 the Mars-locked tutorial's.
        ui.m_enginePieceCountTexts = new[] { engineText, marsEngineText };
        ui.QuitDialog = UiQuitDialog(canvas);
        ui.SettingsPage = UiSettingsPage(ui, canvas);
        ui.PauseDialog = UiPauseDialog(canvas);
        // The popups come last because their open buttons, PopupOpenButtonCredits and
        // PopupOpenButtonRankInfo, go into the settings buttons content and the rank page content,
        // which must already exist.
        UiPopup("Credits", "MADE WITH THE GAME'S OWN SCRIPTS", canvas, ui.SettingsPage.m_buttonsContent.transform);
        UiPopup("RankInfo", "SEND COLONISTS TO RISE IN RANK", canvas, ui.RankPage.m_content.transform);
    }

    // ------------------------------------------------------------------ helpers

    static T UiMake<T>(string name, Transform parent, bool active = true) where T : Component
    {
        // The UI counterpart of Kit.Make: the component goes on a new object that has a
        // RectTransform.
        return Kit.Ui(name, parent, active).AddComponent<T>();
    }

    /// <summary>A page on an active root with its content below, and the 0.3 s appear and
    /// disappear clips UIPage plays by name.</summary>
    static T UiPage<T>(string name, Transform parent, bool open = false) where T : UIPage
    {
        // The root is always active and holds the Animation, and only the content follows open. Of
        // the pages built through here, only MainPage starts with its content shown.
        var page = UiMake<T>(name, parent);
        page.m_content = Kit.Ui(name + "Content", page.transform, open);
        page.m_animAppear = Kit.Clip("PageAppear", 0.3f);
        page.m_animDisappear = Kit.Clip("PageDisappear", 0.3f);
        // Both clips are registered on the root's Animation, the appear clip first and so the
        // default.
        page.m_animParent = Kit.Anim(page.gameObject, page.m_animAppear, page.m_animDisappear);
        return page;
    }

    /// <summary>A button with the click sound every button of the scene carries.</summary>
    static Button UiButton(string name, Transform parent, Object target, string method, bool active = true)
    {
        var b = Kit.Button(name, parent, target, method, active);
        // ButtonClickAudio goes on every button built through here, including those made by
        // UiOwnButton and UiSocial.
        b.gameObject.AddComponent<ButtonClickAudio>();
        return b;
    }

    /// <summary>A button with its own component, its onClick calling method on it (none: the
    /// component acts on the pointer handlers).</summary>
    static T UiOwnButton<T>(string name, Transform parent, string method, bool active = true) where T : Component
    {
        // The button is built with no listener because the component meant to receive it is only
        // added on the next line.
        var b = UiButton(name, parent, null, null, active);
        var own = b.gameObject.AddComponent<T>();
        // A null method leaves onClick empty, as for ButtonAddPeople, ButtonPlanets,
        // ButtonBuyGacha, the audio toggle and the popup buttons. ButtonPlanets and the audio
        // toggle later get a listener on another object.
        if (method != null) b.onClick.AddPersistentListener(own, method);
        return own;
    }

    static GameObject UiSocial(string name, Transform parent, SocialButton.Type type)
    {
        // Each social button calls Open on its own SocialButton; only the type sets one apart from
        // another.
        var s = UiOwnButton<SocialButton>(name, parent, "Open");
        s.m_type = type;
        return s.gameObject;
    }

    // ------------------------------------------------------------------ HUD and menu

    static CoinDisplay UiCoinDisplay(Transform canvas)
    {
        var coins = UiMake<CoinDisplay>("CoinDisplay", canvas);
        // The icon and both texts sit under m_visuals, and the +0 add text starts inactive.
        // PeopleDisplay below follows the same shape, adding a planet icon.
        coins.m_visuals = Kit.Ui("CoinVisuals", coins.transform);
        Kit.Image("CoinIcon", coins.m_visuals.transform);
        coins.m_amountText = Kit.Text("CoinText", coins.m_visuals.transform, "0");
        coins.m_addAmountText = Kit.Text("CoinAddText", coins.m_visuals.transform, "+0", false);
        return coins;
    }

    static PeopleDisplay UiPeopleDisplay(Transform canvas)
    {
        var people = UiMake<PeopleDisplay>("PeopleDisplay", canvas);
        people.m_visuals = Kit.Ui("PeopleVisuals", people.transform);
        people.m_amountText = Kit.Text("PeopleText", people.m_visuals.transform, "0");
        people.m_addAmountText = Kit.Text("PeopleAddText", people.m_visuals.transform, "+0", false);
        // The next planet's icon; this ButtonPlanets has no tutorial and is no button.
        people.m_planets = UiMake<ButtonPlanets>("PeoplePlanetIcon", people.m_visuals.transform);
        UiPlanetIcons(people.m_planets);
        return people;
    }

    static void UiPlanetIcons(ButtonPlanets planets)
    {
        // Earth's icon starts shown and the Mars and Europa icons hidden. The helper serves both
        // the people display's icon and the main page's planets button.
        planets.m_iconEarth = Kit.Image("IconEarth", planets.transform).gameObject;
        planets.m_iconMars = Kit.Image("IconMars", planets.transform, false).gameObject;
        planets.m_iconEuropa = Kit.Image("IconEuropa", planets.transform, false).gameObject;
    }

    static GenericContainer UiTopButtons(IngameUIManager ui, Transform canvas)
    {
        var top = UiMake<GenericContainer>("TopButtons", canvas);
        // The top buttons have their own appear and disappear clips on their own Animation,
        // separate from any page's.
        top.m_appearAnim = Kit.Clip("TopButtonsAppear", 0.3f);
        top.m_disappearClip = Kit.Clip("TopButtonsDisappear", 0.3f);
        top.m_animator = Kit.Anim(top.gameObject, top.m_appearAnim, top.m_disappearClip);
        // Settings and tutorial open through IngameUIManager, not through a page's own method.
        UiButton("ButtonOpenSettings", top.transform, ui, "OpenSettings");
        UiButton("ButtonOpenTutorial", top.transform, ui, "OpenTutorial");
        return top;
    }

    static MainPage UiMainPage(IngameUIManager ui, Transform canvas, out Text engineCount, out Text tapToStart)
    {
        // This is the only UiPage call here with open set, so the menu content is active from the
        // first frame.
        var page = UiPage<MainPage>("MainPage", canvas, true);
        var c = page.m_content.transform;

        page.m_bestScoreDisplay = UiMake<BestScoreDisplay>("BestScoreDisplay", c);
        page.m_bestScoreDisplay.m_content = Kit.Ui("BestScoreContent", page.m_bestScoreDisplay.transform);
        page.m_bestScoreDisplay.m_scoreText = Kit.Text("BestScoreText", page.m_bestScoreDisplay.m_content.transform, "0");
        // The engine piece count shares the best score content, so it is hidden along with it.
        engineCount = Kit.Text("EnginePieceCountText", page.m_bestScoreDisplay.m_content.transform);

        var start = UiOwnButton<ButtonStartIgnition>("ButtonStartIgnition", c, "StartIgnition");
        start.gameObject.AddComponent<ColorPerPlanet>();
        // TAP TO START is a child of the start button, and the countdown is handed this same Text.
        tapToStart = Kit.Text("TapToStartText", start.transform, "TAP TO START");

        var addPiece = UiOwnButton<ButtonAddPiece>("ButtonAddPiece", c, "AddPiece");
        addPiece.m_coinIcon = Kit.Image("AddPieceCoinIcon", addPiece.transform);
        addPiece.m_priceText = Kit.Text("AddPiecePriceText", addPiece.transform);
        // Enabled text is white, while disabled text and the disabled icon are gray; no enabled
        // icon color is set here.
        addPiece.m_textEnabledColor = Color.white;
        addPiece.m_textDisabledColor = Color.gray;
        addPiece.m_iconDisabledColor = Color.gray;
        // The add-stage hint starts hidden under the button.
        addPiece.m_tutorial = Kit.Ui("AddPieceTutorial", addPiece.transform, false);
        Kit.Text("AddPieceTutorialText", addPiece.m_tutorial.transform, "TAP TO ADD A STAGE");
        page.m_addPieceButton = addPiece.gameObject;
        // The next piece price is a separate, hidden container on the page, not a child of the
        // add-piece button.
        page.m_nextPiecePriceContainer = Kit.Ui("NextPiecePrice", c, false);
        page.m_nextPiecePriceText = Kit.Text("NextPiecePriceText", page.m_nextPiecePriceContainer.transform);

        var custom = UiButton("ButtonOpenCustomizationPage", c, ui, "OpenCustomizationPage");
        page.m_customizationButton = custom.gameObject;
        page.m_capsuleIcon = Kit.Image("CapsuleIcon", custom.transform);
        page.m_flickerCustomization = Kit.Ui("CustomizationFlicker", custom.transform, false);

        // Passengers belong to the colonization assets, shown once Mars is enabled.
        var colonization = Kit.Ui("Colonization", c).transform;
        // ButtonAddPeople gets no onClick target. Its active and locked contents each carry a
        // price text, at index 0 and 1 of m_priceTexts.
        var people = UiOwnButton<ButtonAddPeople>("ButtonAddPeople", colonization, null);
        people.m_contentActive = Kit.Ui("AddPeopleActive", people.transform);
        people.m_contentNotActive = Kit.Ui("AddPeopleNotActive", people.transform, false);
        people.m_priceTexts = new[]
        {
            Kit.Text("PeoplePriceText", people.m_contentActive.transform),
            Kit.Text("PeoplePriceTextLocked", people.m_contentNotActive.transform),
        };
        people.m_tutorial = Kit.Ui("AddPeopleTutorial", people.transform, false);
        Kit.Text("AddPeopleTutorialText", people.m_tutorial.transform, "TAP TO ADD PASSENGERS");
        page.m_buttonAddPeople = people.gameObject;
        // PeopleInRocket sits in the same Colonization group as ButtonAddPeople, so it shares that
        // group's visibility.
        page.m_peopleInRocketContent = Kit.Ui("PeopleInRocket", colonization);
        page.m_peopleInRocketText = Kit.Text("PeopleInRocketText", page.m_peopleInRocketContent.transform, "0");
        page.m_peopleMoveToTopClip = Kit.Clip("PeopleMoveToTop", 0.3f);
        // The people-in-rocket content has one clip, PeopleMoveToTop, which is its default.
        page.m_peopleInRocketAnimator = Kit.Anim(page.m_peopleInRocketContent, page.m_peopleMoveToTopClip);

        page.m_buttonMarsTutorial = UiButton("ButtonOpenMarsLockedTutorial", c, ui, "OpenMarsLockedTutorial").gameObject;
        // ButtonPlanets starts inactive, so `click ButtonPlanets` fails until something activates
        // it. Its click goes to IngameUIManager.ChangePlanet, not to its own component.
        var planets = UiOwnButton<ButtonPlanets>("ButtonPlanets", c, null, false);
        planets.GetComponent<Button>().onClick.AddPersistentListener(ui, "ChangePlanet");
        UiPlanetIcons(planets);
        planets.m_tutorial = Kit.Ui("PlanetButtonTutorial", planets.transform, false);
        Kit.Text("PlanetButtonTutorialText", planets.m_tutorial.transform, "TAP TO TRAVEL");
        page.m_buttonPlanets = planets.gameObject;

        var spinner = UiOwnButton<SpinnerOpenButton>("SpinnerOpenButton", c, "OpenSpinnerPage");
        // The free spin notification starts hidden on the open button.
        spinner.m_freeSpinNotification = Kit.Ui("FreeSpinNotification", spinner.transform, false);
        Kit.Text("FreeSpinText", spinner.m_freeSpinNotification.transform, "FREE SPIN!");
        page.m_spinnerButton = spinner.gameObject;

        page.m_rankContent = Kit.Ui("RankContent", c);
        page.m_rankName = Kit.Text("RankNameText", page.m_rankContent.transform);
        page.m_rankNumber = Kit.Text("RankNumberText", page.m_rankContent.transform);
        // The rank page opens from a button inside the rank content, so hiding that content also
        // hides the way in.
        UiButton("ButtonOpenRankPage", page.m_rankContent.transform, ui, "OpenRankPage");
        return page;
    }

    static void UiCountdown(Transform canvas, Text tapToStart)
    {
        var countdown = UiMake<Countdown>("Countdown", canvas);
        // The countdown's text sits in a hidden container, while the Countdown root itself is
        // active.
        countdown.m_countDownContainer = Kit.Ui("CountdownContainer", countdown.transform, false);
        countdown.m_countdownText = Kit.Text("CountdownText", countdown.m_countDownContainer.transform);
        countdown.m_tapToStart = tapToStart;
    }

    static void UiSuccessIndicator(Transform canvas)
    {
        var indicator = UiMake<SuccessIndicator>("SuccessIndicator", canvas);
        indicator.m_appearAnim = Kit.Clip("IndicatorAppear", 0.3f);
        // The indicator disappears in 0.1 s, quicker than its 0.3 s appear.
        indicator.m_disappearAnim = Kit.Clip("IndicatorDisappear", 0.1f);
        indicator.m_animator = Kit.Anim(indicator.gameObject, indicator.m_appearAnim, indicator.m_disappearAnim);
        indicator.m_content = Kit.Ui("SuccessContent", indicator.transform, false);
        var c = indicator.m_content.transform;
        // All five rating texts start hidden inside hidden content, so one only shows when both it
        // and the content are activated.
        indicator.m_textPoor = Kit.Text("PoorText", c, "POOR", false).gameObject;
        indicator.m_textGood = Kit.Text("GoodText", c, "GOOD", false).gameObject;
        indicator.m_textPerfect1 = Kit.Text("Perfect1Text", c, "PERFECT!", false).gameObject;
        indicator.m_textPerfect2 = Kit.Text("Perfect2Text", c, "PERFECT!!", false).gameObject;
        indicator.m_textPerfect3 = Kit.Text("Perfect3Text", c, "PERFECT!!!", false).gameObject;
    }

    // ------------------------------------------------------------------ customization and gacha

    static CustomizationPage UiCustomizationPage(IngameUIManager ui, Transform canvas)
    {
        var page = UiPage<CustomizationPage>("CustomizationPage", canvas);
        var c = page.m_content.transform;
        // The ScrollRect sits inside the page content and holds the grid that the item tiles go
        // under.
        page.m_scrollRect = UiMake<ScrollRect>("ItemScroll", c);
        page.m_buttonParent = Kit.Ui("ItemGrid", page.m_scrollRect.transform).transform;
        page.m_buttonPrefab = CustomizationButtonPrefab();
        UiButton("ButtonCloseCustomizationPage", c, ui, "CloseCustomizationPage");
        // Gacha opens from this page through IngameUIManager, while closing it is the gacha page's
        // own method.
        UiButton("ButtonOpenGachaPage", c, ui, "OpenGachaPage");
        return page;
    }

    /// <summary>One item tile; the page makes one copy per item and hands it the item.</summary>
    static GameObject CustomizationButtonPrefab()
    {
        return EngineHost.Asset(() =>
        {
            // The tile is built with no parent, as the root of the prefab. Its click calls
            // AssignItem on the tile's own CustomizationButton.
            var item = UiOwnButton<CustomizationButton>("CustomizationButton", null, "AssignItem");
            // ItemButtonName renames each copy in its Start and finds the name text by the child
            // name ItemNameText, so that child's name must stay as written here.
            item.gameObject.AddComponent<ItemButtonName>();
            item.m_iconImage = Kit.Image("ItemIcon", item.transform);
            Kit.Text("ItemNameText", item.transform);
            // The owned, locked and selected contents all start hidden on the tile.
            item.m_unlockedContent = Kit.Ui("ItemUnlocked", item.transform, false);
            Kit.Text("ItemOwnedText", item.m_unlockedContent.transform, "OWNED");
            item.m_lockedContent = Kit.Ui("ItemLocked", item.transform, false);
            Kit.Text("ItemLockedText", item.m_lockedContent.transform, "LOCKED");
            item.m_selectedHighlighter = Kit.Ui("ItemSelected", item.transform, false);
            Kit.Text("ItemSelectedText", item.m_selectedHighlighter.transform, "SELECTED");
            return item.gameObject;
        });
    }

    static GachaPage UiGachaPage(SceneContext ctx, Transform canvas)
    {
        // Built with UiMake, not UiPage: the gacha page uses its own clip and animator fields, and
        // its content starts hidden under an active root.
        var page = UiMake<GachaPage>("GachaPage", canvas);
        page.m_animClipAppear = Kit.Clip("GachaAppear", 0.3f);
        page.m_animClipDisappear = Kit.Clip("GachaDisappear", 0.3f);
        page.m_animator = Kit.Anim(page.gameObject, page.m_animClipAppear, page.m_animClipDisappear);
        page.m_content = Kit.Ui("GachaContent", page.transform, false);
        var c = page.m_content.transform;
        // The page keeps the main camera's GameObject from the scene context, not the Camera
        // component.
        page.m_camera = ctx.MainCamera.gameObject;

        page.m_scrollTextContent = Kit.Ui("GachaTextContent", c);
        page.m_loopingText = UiMake<ScrollingLoopingText>("GachaLoopingText", page.m_scrollTextContent.transform);
        page.m_loopingText.m_scrollSpeed = 50f;
        // The three loop texts are built inactive under the looping text.
        Kit.Text("GachaLoopText1", page.m_loopingText.transform, "WIN A NEW ROCKET!", false);
        Kit.Text("GachaLoopText2", page.m_loopingText.transform, "WHAT WILL YOU GET?", false);
        Kit.Text("GachaLoopText3", page.m_loopingText.transform, "TRY YOUR LUCK!", false);

        page.m_scrollPrizesContent = Kit.Ui("GachaPrizesContent", c, false);
        var prizes = page.m_scrollPrizesContent;
        // The roll the prize clip shows; RandomizeSequence waits 3.5 s + 2.5 s on it.
        page.m_prizeAnimator = Kit.Anim(prizes, Kit.Clip("GachaRoll", 3.5f));
        prizes.AddComponent<GachaAudioProxy>();
        // The reel takes one distinct item per slot from the item list, so it has no more slots
        // than the three items a scene has at least.
        page.m_gachaItems = new GachaScrollItem[3];
        for (int i = 0; i < page.m_gachaItems.Length; i++)
            page.m_gachaItems[i] = UiGachaItem("GachaItem" + (i + 1), prizes.transform);
        // GachaPrize is a fourth item, outside the m_gachaItems reel.
        page.m_actualGachaItem = UiGachaItem("GachaPrize", prizes.transform);
        // The reward particle sits under the page content, not in the prizes group.
        page.m_rewardParticle = Kit.Particles("GachaRewardParticle", c);

        // ButtonBuyGacha has no onClick target, and all four of its state contents start hidden.
        var buy = UiOwnButton<ButtonBuyGacha>("ButtonBuyGacha", c, null);
        buy.m_upContent = Kit.Ui("GachaUp", buy.transform, false);
        buy.m_downContent = Kit.Ui("GachaDown", buy.transform, false);
        buy.m_notAvailableContent = Kit.Ui("GachaNotAvailable", buy.transform, false);
        buy.m_allOutContent = Kit.Ui("GachaAllOut", buy.transform, false);
        Kit.Text("GachaAllOutText", buy.m_allOutContent.transform, "ALL ITEMS OWNED");
        // There is one price text per state that shows a price: up, down and not available. The
        // all-out content holds a fixed text instead.
        buy.m_priceTexts = new[]
        {
            Kit.Text("GachaPriceText", buy.m_upContent.transform),
            Kit.Text("GachaPriceTextDown", buy.m_downContent.transform),
            Kit.Text("GachaPriceTextLocked", buy.m_notAvailableContent.transform),
        };
        page.m_buyButton = buy;
        // Closing goes to the gacha page itself, unlike opening, which goes through
        // IngameUIManager.
        page.m_closeButton = UiButton("ButtonCloseGachaPage", c, page, "Close").gameObject;
        return page;
    }

    static GachaScrollItem UiGachaItem(string name, Transform parent)
    {
        var item = UiMake<GachaScrollItem>(name, parent);
        // The scroll item's image is on its own object, not a child.
        item.m_image = item.gameObject.AddComponent<Image>();
        return item;
    }

    // ------------------------------------------------------------------ spinner

    static void UiSpinnerPage(Transform canvas)
    {
        var page = UiMake<SpinnerPage>("SpinnerPage", canvas);
        // On the always-active root: the timer counts down while the page is closed.
        var timer = page.gameObject.AddComponent<SpinnerTimer>();
        // Like the gacha page, the spinner page is built with UiMake and its own clip fields,
        // keeping its root active and its content hidden.
        page.m_appearClip = Kit.Clip("SpinnerAppear", 0.3f);
        page.m_disappearClip = Kit.Clip("SpinnerDisappear", 0.3f);
        page.m_animator = Kit.Anim(page.gameObject, page.m_appearClip, page.m_disappearClip);
        // The appear and disappear sounds take Kit.Sound's 0.5 s default length.
        page.m_appearAudio = Kit.Sound("SpinnerAppear");
        page.m_disappearAudio = Kit.Sound("SpinnerDisappear");
        page.m_content = Kit.Ui("SpinnerContent", page.transform, false);
        var c = page.m_content.transform;

        // The timer's texts are under the page content, so they are hidden twice over: by the
        // closed page and by their own inactive container.
        timer.m_content = Kit.Ui("SpinnerTimerContent", c, false);
        timer.m_hours = Kit.Text("SpinnerHoursText", timer.m_content.transform);
        timer.m_minutes = Kit.Text("SpinnerMinutesText", timer.m_content.transform);
        timer.m_seconds = Kit.Text("SpinnerSecondsText", timer.m_content.transform);

        var spinner = UiMake<Spinner>("Spinner", c);
        var audio = spinner.gameObject.AddComponent<SpinnerAudio>();
        // The tick sound is 0.05 s, a tenth of the other sounds' default length.
        audio.m_spinningTick = Kit.Sound("SpinnerTick", 0.05f);
        audio.m_normalWin = Kit.Sound("SpinnerWin");
        audio.m_bigWin = Kit.Sound("SpinnerBigWin");
        // The top ring is given AfterSpin as its after state and the bottom ring AfterBonusSpin.
        spinner.m_topRing = UiSpinnerRing("TopRing", spinner.transform, SpinnerRing.Type.Top, Spinner.State.AfterSpin);
        spinner.m_bottomRing = UiSpinnerRing("BottomRing", spinner.transform, SpinnerRing.Type.Bottom, Spinner.State.AfterBonusSpin);
        // The arrow is a UI element with a single 0.3 s bounce clip as its default.
        spinner.m_arrow = Kit.Anim(Kit.Ui("SpinnerArrow", spinner.transform), Kit.Clip("ArrowBounce", 0.3f));
        // There is one highlighter for each of the three Spinner.Highlight values used here, and
        // each starts hidden.
        spinner.m_highlighters = new[]
        {
            UiHighlighter("HighlightPrize", spinner.transform, Spinner.Highlight.Prize),
            UiHighlighter("HighlightMultiplier", spinner.transform, Spinner.Highlight.Multiplier),
            UiHighlighter("HighlightFull", spinner.transform, Spinner.Highlight.Full),
        };
        // On the spinner's own object, where Spinner.Awake looks for it.
        var fx = spinner.gameObject.AddComponent<SpinnerEffects>();
        // The flash is a unit mesh at the spinner's origin with its own white material, and it is
        // hidden as built.
        fx.m_flashMeshRenderer = Kit.Mesh("SpinnerFlash", fx.transform, Vector3.zero, Vector3.one);
        fx.m_flashMeshRenderer.gameObject.SetActive(false);
        // The flash gradient is a new Gradient with no keys set here, and the fade time is 0.3 s.
        fx.m_flashGradient = new Gradient();
        fx.m_flashFadeTime = 0.3f;
        fx.m_coinParticle = Kit.Particles("SpinnerCoinParticle", fx.transform);
        page.m_spinner = spinner;

        // The bonus spin and collect buttons start inactive, so neither can be clicked on a
        // freshly opened page until something shows it.
        page.m_buttonBonusSpin = UiButton("ButtonActivateSpinThroughVideo", c, page, "ActivateSpinThroughVideo", false).gameObject;
        var collect = UiOwnButton<SpinnerButtonCollect>("SpinnerButtonCollect", c, "Collect", false);
        // The prize text, collect particle and collect sound all belong to the collect button.
        collect.m_prize = Kit.Text("SpinnerPrizeText", collect.transform, "0");
        collect.m_collectParticle = Kit.Particles("SpinnerCollectParticle", collect.transform);
        collect.m_collectAudio = Kit.Sound("SpinnerCollect");
        page.m_buttonCollect = collect;
        page.m_buttonClose = UiButton("ButtonCloseSpinnerPage", c, page, "Close").gameObject;

        // The swipe tutorial starts hidden, and its finger child is active, so the finger shows
        // together with the tutorial.
        page.m_swipeTutorial = Kit.Ui("SwipeTutorial", c, false);
        Kit.Text("SwipeTutorialText", page.m_swipeTutorial.transform, "SWIPE TO SPIN");
        page.m_swipeFinger = Kit.Ui("SwipeFinger", page.m_swipeTutorial.transform).transform;
        // The ad result panel starts hidden and carries its own close button.
        page.m_adResult = Kit.Ui("SpinnerAdResult", c, false);
        Kit.Text("SpinnerAdResultText", page.m_adResult.transform, "Wait and try again!");
        UiButton("ButtonCloseSpinnerAdResult", page.m_adResult.transform, page, "CloseAdResult");
    }

    static SpinnerRing UiSpinnerRing(string name, Transform parent, SpinnerRing.Type type, Spinner.State after)
    {
        var ring = UiMake<SpinnerRing>(name, parent);
        // The ring's spin is held by a Rigidbody with gravity turned off.
        var body = ring.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        // A spin of 15-25 rad/s then slows below the ring's 0.03 rad/s stop mark in about 3.5 s.
        body.angularDrag = 2f;
        ring.m_type = type;
        ring.m_afterState = after;
        ring.m_forceMinMax = new Vector2(15f, 25f);
        ring.m_idleForce = 0.5f;
        // Each ring has eight slots named after the ring with a 1-based index, TopRingSlot1 to
        // TopRingSlot8 for the top ring, and each slot carries a TextMesh.
        ring.m_slots = new SpinnerSlot[8];
        for (int i = 0; i < ring.m_slots.Length; i++)
        {
            ring.m_slots[i] = UiMake<SpinnerSlot>(name + "Slot" + (i + 1), ring.transform);
            ring.m_slots[i].gameObject.AddComponent<TextMesh>();
        }
        // The full and hole dim images start hidden.
        ring.m_dimFull = Kit.Image(name + "DimFull", ring.transform, false).gameObject;
        ring.m_dimHole = Kit.Image(name + "DimHole", ring.transform, false).gameObject;
        return ring;
    }

    static SpinnerHighlighter UiHighlighter(string name, Transform parent, Spinner.Highlight type)
    {
        // The highlighter is built hidden and tagged with its highlight type.
        var h = UiMake<SpinnerHighlighter>(name, parent, false);
        h.m_type = type;
        return h;
    }

    // ------------------------------------------------------------------ game over, ranks, welcome

    static GameOverPage UiGameOverPage(IngameUIManager ui, Transform canvas)
    {
        var page = UiPage<GameOverPage>("GameOverPage", canvas);
        var c = page.m_content.transform;
        page.m_topic = Kit.Text("TopicText", c);
        // The retry button is kept as a Transform, and the reward button as a GameObject with its
        // reward text as a child.
        page.m_retryButton = UiButton("ButtonRestart", c, page, "Restart").transform;
        page.m_rewardButton = UiButton("ButtonShowRewardedVideo", c, page, "ShowRewardedVideo").gameObject;
        page.m_rewardText = Kit.Text("RewardText", page.m_rewardButton.transform);
        // The cast holds because Kit.Ui creates each UI element with a RectTransform.
        page.m_squarePos = (RectTransform)Kit.Ui("PromoSquarePosition", c).transform;
        // The ad result content starts hidden and has its own close button, which calls
        // CloseAdResult on the page.
        page.m_adResultContent = Kit.Ui("AdResult", c, false);
        page.m_adResultText = Kit.Text("AdResultText", page.m_adResultContent.transform);
        UiButton("ButtonCloseAdResult", page.m_adResultContent.transform, page, "CloseAdResult");
        // These two social buttons are separate from the settings page's, and GameOver in their
        // names lets `click` tell each pair apart.
        page.m_socialButtons = new[]
        {
            UiSocial("SocialButtonLeaderboardGameOver", c, SocialButton.Type.Leaderboard),
            UiSocial("SocialButtonAchievementsGameOver", c, SocialButton.Type.Achievements),
        };
        // Sharing goes through IngameUIManager, while Facebook goes through the page.
        UiButton("ButtonShareScreenshot", c, ui, "ShareScreenshot");
        UiButton("ButtonOpenFacebook", c, page, "OpenFacebook");
        return page;
    }

    static RankPage UiRankPage(Transform canvas)
    {
        var page = UiPage<RankPage>("RankPage", canvas);
        // The list parent and row prefab go to the page, and RankList sits under the page content.
        page.m_listContent = Kit.Ui("RankList", page.m_content.transform).transform;
        page.m_rankItemUIPrefab = RankUIItemPrefab();
        UiButton("ButtonCloseRankPage", page.m_content.transform, page, "Close");
        return page;
    }

    /// <summary>One row of the rank list; the current rank's row shows its active content.</summary>
    static GameObject RankUIItemPrefab()
    {
        return EngineHost.Asset(() =>
        {
            var item = UiMake<RankUIItem>("RankUIItem", null);
            // The current-rank content starts hidden and the other content shown. m_titles and
            // m_ranks each hold the current text at index 0 and the other at index 1.
            item.m_contentActive = Kit.Ui("RankItemCurrent", item.transform, false);
            item.m_contentNotActive = Kit.Ui("RankItemOther", item.transform);
            item.m_titles = new[]
            {
                Kit.Text("CurrentRankTitleText", item.m_contentActive.transform),
                Kit.Text("RankItemTitleText", item.m_contentNotActive.transform),
            };
            item.m_ranks = new[]
            {
                Kit.Text("CurrentRankNumberText", item.m_contentActive.transform),
                Kit.Text("RankItemNumberText", item.m_contentNotActive.transform),
            };
            // The requirement text is a direct child of the row, outside both contents, so
            // switching between them never hides it.
            item.m_requirement = Kit.Text("RankItemRequirementText", item.transform);
            return item.gameObject;
        });
    }

    static RankUpPage UiRankUpPage(Transform canvas)
    {
        var page = UiPage<RankUpPage>("RankUpPage", canvas);
        var c = page.m_content.transform;
        // Only the title is fixed here; the name, number, description and coins texts start empty.
        Kit.Text("RankUpTitleText", c, "RANK UP!");
        page.m_rankName = Kit.Text("RankUpNameText", c);
        page.m_rankText = Kit.Text("RankUpNumberText", c);
        page.m_description = Kit.Text("RankUpDescriptionText", c);
        page.m_coinsText = Kit.Text("RankUpCoinsText", c);
        page.m_rankUpAudio = Kit.Sound("RankUp");
        UiButton("ButtonCloseRankUpPage", c, page, "Close");
        return page;
    }

    static WelcomePage UiWelcomePage(Transform canvas)
    {
        var page = UiPage<WelcomePage>("WelcomePage", canvas);
        Kit.Text("WelcomeText", page.m_content.transform, "WELCOME BACK! YOUR COLONISTS EARNED");
        // The coin amount starts empty, and ButtonCollect calls the page's own Collect.
        page.m_coinAmount = Kit.Text("WelcomeCoinText", page.m_content.transform);
        UiButton("ButtonCollect", page.m_content.transform, page, "Collect");
        return page;
    }

    // ------------------------------------------------------------------ tutorials and dialogs

    static TutorialViewer UiTutorialViewer(Transform canvas)
    {
        var page = UiPage<TutorialViewer>("TutorialViewer", canvas);
        var c = page.m_content.transform;
        page.m_scrollRectParent = Kit.Ui("TutorialScroll", c);
        // The HorizontalScrollSnap goes on the scroll parent, with TutorialPages inside it for the
        // tutorials that scroll together.
        page.m_scrollSnap = page.m_scrollRectParent.AddComponent<HorizontalScrollSnap>();
        page.m_multipleTutorialParent = Kit.Ui("TutorialPages", page.m_scrollRectParent.transform).transform;
        // Individual tutorials sit outside the scroll, beside the pagination.
        page.m_individualTutorialParent = Kit.Ui("TutorialIndividual", c).transform;
        page.m_pagination = Kit.Ui("TutorialPagination", c);

        var pages = page.m_multipleTutorialParent;
        page.m_tutorialHowToPlay = UiTutorial("TutorialHowToPlay", pages, "HOW TO PLAY: TAP TO DROP EACH STAGE AS IT BURNS OUT");
        page.m_tutorialMarsColonization = UiTutorial("TutorialMarsColonization", pages, "MARS IS OPEN: TAKE PASSENGERS TO COLONIZE IT");
        // The Mars colonization and Mars access tutorials each carry a people-on-Mars text, and
        // both go into m_textsPeopleOnMars.
        var marsPeople = Kit.Text("PeopleOnMarsText", page.m_tutorialMarsColonization.transform);
        page.m_tutorialEuropaColonization = UiTutorial("TutorialEuropaColonization", pages, "EUROPA IS OPEN: FLY FROM MARS TO COLONIZE IT");
        var individual = page.m_individualTutorialParent;
        // Three tutorials go in the scrolling pages and two in the individual parent, and
        // UiTutorial builds each one hidden.
        page.m_tutorialAccessMars = UiTutorial("TutorialAccessMars", individual, "MARS NEEDS MORE COLONISTS BEFORE YOU CAN FLY THERE");
        var accessPeople = Kit.Text("PeopleOnMarsTextAccess", page.m_tutorialAccessMars.transform);
        page.m_tutorialFirstTimeMars = UiTutorial("TutorialFirstTimeMars", individual, "WELCOME TO MARS!");
        page.m_textsPeopleOnMars = new[] { marsPeople, accessPeople };
        UiButton("ButtonCloseTutorial", c, page, "Close");
        return page;
    }

    static GameObject UiTutorial(string name, Transform parent, string text)
    {
        // Each tutorial root starts inactive, with its text as a child named after it plus Text.
        var tutorial = Kit.Ui(name, parent, false);
        Kit.Text(name + "Text", tutorial.transform, text);
        return tutorial;
    }

    static TutorialPage UiMarsLockedTutorial(Transform canvas, out Text engineCount)
    {
        var page = UiPage<TutorialPage>("MarsLockedTutorial", canvas);
        Kit.Text("MarsLockedText", page.m_content.transform, "BUILD A ROCKET OF 9 STAGES TO UNLOCK MARS");
        // This count text is the second entry of m_enginePieceCountTexts.
        engineCount = Kit.Text("EnginePieceCountTextMarsLocked", page.m_content.transform);
        UiButton("ButtonCloseMarsLockedTutorial", page.m_content.transform, page, "Close");
        return page;
    }

    static QuitDialog UiQuitDialog(Transform canvas)
    {
        var page = UiPage<QuitDialog>("QuitDialog", canvas);
        Kit.Text("QuitText", page.m_content.transform, "QUIT THE GAME?");
        // Both exit and close call the dialog itself.
        UiButton("ButtonExit", page.m_content.transform, page, "Exit");
        UiButton("ButtonCloseQuitDialog", page.m_content.transform, page, "Close");
        return page;
    }

    static SettingsPage UiSettingsPage(IngameUIManager ui, Transform canvas)
    {
        var page = UiPage<SettingsPage>("SettingsPage", canvas);
        var c = page.m_content.transform;
        page.m_buttonsContent = Kit.Ui("SettingsButtons", c);
        var b = page.m_buttonsContent.transform;
        page.m_audioButton = UiOwnButton<ToggleButton>("ButtonToggleAudio", b, null);
        // The toggle's onClick goes to the settings page's ToggleAudio rather than to
        // ToggleButton. SOUND ON starts shown and SOUND OFF hidden.
        page.m_audioButton.GetComponent<Button>().onClick.AddPersistentListener(page, "ToggleAudio");
        page.m_audioButton.m_enabled = Kit.Text("AudioOnText", page.m_audioButton.transform, "SOUND ON").gameObject;
        page.m_audioButton.m_disabled = Kit.Text("AudioOffText", page.m_audioButton.transform, "SOUND OFF", false).gameObject;
        UiButton("ButtonRateThisApp", b, page, "RateThisApp");
        page.m_restoreButton = UiButton("ButtonRestorePurchases", b, page, "RestorePurchases").gameObject;
        // The no-ads purchase goes through IngameUIManager, while restore and rate call the page.
        page.m_buttonNoAds = UiButton("ButtonPurchaseNoAds", b, ui, "PurchaseNoAds").gameObject;
        page.m_signinButton = UiSocial("SocialButtonSignin", b, SocialButton.Type.Signin);
        page.m_leaderboardsButton = UiSocial("SocialButtonLeaderboard", b, SocialButton.Type.Leaderboard);
        // The leaderboard button carries both platform icons, each active as built.
        // PlatformDependentIcon holds the Android icon and the iOS icon.
        var icon = page.m_leaderboardsButton.AddComponent<PlatformDependentIcon>();
        icon.m_contentAndroid = Kit.Image("IconGooglePlayGames", page.m_leaderboardsButton.transform).gameObject;
        icon.m_contentIOS = Kit.Image("IconGameCenter", page.m_leaderboardsButton.transform).gameObject;
        page.m_achievementsButton = UiSocial("SocialButtonAchievements", b, SocialButton.Type.Achievements);

        // The three restore states start hidden under the page content, outside the buttons group.
        page.m_restoreContent = Kit.Ui("Restoring", c, false);
        Kit.Text("RestoringText", page.m_restoreContent.transform, "RESTORING PURCHASES...");
        page.m_restoredContent = Kit.Ui("Restored", c, false);
        Kit.Text("RestoredText", page.m_restoredContent.transform, "PURCHASES RESTORED");
        page.m_restoreFailedContent = Kit.Ui("RestoreFailed", c, false);
        Kit.Text("RestoreFailedText", page.m_restoreFailedContent.transform, "RESTORE FAILED");
        UiButton("ButtonCloseSettings", c, page, "Close");
        return page;
    }

    static PauseDialog UiPauseDialog(Transform canvas)
    {
        // The pause dialog uses UiMake, not UiPage: its root stays active while the pause button
        // and the paused content both start hidden.
        var pause = UiMake<PauseDialog>("PauseDialog", canvas);
        pause.m_pauseButton = UiButton("ButtonPause", pause.transform, pause, "Pause", false).gameObject;
        pause.m_content = Kit.Ui("PauseContent", pause.transform, false);
        Kit.Text("PausedText", pause.m_content.transform, "PAUSED");
        // ButtonUnpause is inside the paused content, so it is found only while that content is
        // shown.
        UiButton("ButtonUnpause", pause.m_content.transform, pause, "Unpause");
        return pause;
    }

    /// <summary>A popup over the canvas, opened by a PopupOpenButton on the page that offers it and
    /// closed by the PopupCloseButton inside it (both join their onClick in their Start).</summary>
    static Popup UiPopup(string name, string text, Transform canvas, Transform opener)
    {
        var popup = UiMake<Popup>(name + "Popup", canvas);
        // The popup content is built active; m_hideOnStart is the popup's own flag for starting
        // hidden.
        popup.m_content = Kit.Ui(name + "PopupContent", popup.transform);
        popup.m_hideOnStart = true;
        popup.m_appearAnimation = Kit.Clip("PopupAppear", 0.3f);
        popup.m_disappearAnimation = Kit.Clip("PopupDisappear", 0.3f);
        popup.m_animator = Kit.Anim(popup.gameObject, popup.m_appearAnimation, popup.m_disappearAnimation);
        Kit.Text(name + "Text", popup.m_content.transform, text);
        // The close button goes inside the popup and the open button on the opener, named
        // PopupCloseButton and PopupOpenButton plus the popup name, such as
        // PopupOpenButtonCredits.
        UiOwnButton<PopupCloseButton>("PopupCloseButton" + name, popup.m_content.transform, null);
        // Only the open button is told which popup it belongs to.
        UiOwnButton<PopupOpenButton>("PopupOpenButton" + name, opener, null).m_popup = popup;
        return popup;
    }
}

/// <summary>
/// Names a customization tile after its item ("ButtonItem" + item name, and its ItemNameText)
/// once the page has handed it the item, so that `click` and `texts` can tell the copies apart
/// where a player tells them by their place and icon.
/// </summary>
class ItemButtonName : MonoBehaviour
{
    void Start()
    {
        // A tile with no item keeps its name and leaves its name text empty.
        var item = GetComponent<CustomizationButton>().Item;
        if (item == null) return;
        // For an item named Saturn, the tile becomes ButtonItemSaturn, the name that `click`
        // takes.
        name = "ButtonItem" + item.Name;
        // Find looks only among direct children, for the ItemNameText that the prefab builds.
        transform.Find("ItemNameText").GetComponent<Text>().text = item.Name;
    }
}
