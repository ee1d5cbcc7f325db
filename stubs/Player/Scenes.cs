// Stand-in for the app's Unity scenes (not written): builds each level's objects in code, with every
// object, field and child the scripts read. Level 0 is the Bootstrap splash; levels 1 and 2 the main scene.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes {
    public static readonly string[] poses = { "squat", "leg_lift", "triangle", "downward_dog", "bridge", "forward_bend", "floor_twist" };

    static readonly string[] languageFields = {
        "languageName", "language", "style", "foregroundVolume", "backgroundVolume", "chimeBetweenExercises", "chimeAtEndOfWorkout",
        "inhale", "exhale", "retain", "sustain", "easy", "normal", "blogError",
        "squat", "legLift", "triangle", "downwardDog", "bridge", "forwardBend", "floorTwist",
        "info_pranayama", "info_breathing", "info_music" };

    // each language's texts in the order of languageFields, then the pose detail text
    static readonly string[][] languages = {
        new string[] { "english", "Language", "Style", "Foreground volume", "Background volume", "Chime between exercises", "Chime at end of workout",
            "Inhale", "Exhale", "Retain", "Suspend", "Easy", "Normal", "The blog could not be loaded.",
            "Squat", "Leg lift", "Triangle", "Downward dog", "Bridge", "Forward bend", "Floor twist",
            "Pranayama is the control of the breath. Each pose follows a rhythm of breathing in, holding and breathing out. <br> Move with the breath.",
            "Breathe through the nose, slowly and evenly. The ratio sets how long each phase lasts compared to the others.",
            "Music and chimes guide the session. Choose a style and set the volumes in the settings.",
            "Move slowly with the breath and keep the spine long. Stop if anything hurts." },
        new string[] { "deutsch", "Sprache", "Stil", "Vordergrund-Lautstärke", "Hintergrund-Lautstärke", "Gong zwischen Übungen", "Gong am Ende",
            "Einatmen", "Ausatmen", "Halten", "Pause", "Leicht", "Normal", "Der Blog konnte nicht geladen werden.",
            "Hocke", "Beinheben", "Dreieck", "Herabschauender Hund", "Brücke", "Vorbeuge", "Drehsitz am Boden",
            "Pranayama ist die Lenkung des Atems. Jede Haltung folgt einem Rhythmus aus Einatmen, Halten und Ausatmen. <br> Bewege dich mit dem Atem.",
            "Atme ruhig und gleichmäßig durch die Nase. Das Verhältnis bestimmt, wie lange jede Phase dauert.",
            "Musik und Gong begleiten die Übungen. Wähle einen Stil und stelle die Lautstärke ein.",
            "Bewege dich langsam mit dem Atem und halte den Rücken lang. Höre auf, wenn etwas schmerzt." },
        new string[] { "espanol", "Idioma", "Estilo", "Volumen principal", "Volumen de fondo", "Campana entre ejercicios", "Campana al final",
            "Inhalar", "Exhalar", "Retener", "Suspender", "Fácil", "Normal", "No se pudo cargar el blog.",
            "Sentadilla", "Elevación de pierna", "Triángulo", "Perro boca abajo", "Puente", "Flexión hacia delante", "Torsión en el suelo",
            "Pranayama es el control de la respiración. Cada postura sigue un ritmo de inhalar, retener y exhalar. <br> Muévete con la respiración.",
            "Respira por la nariz, despacio y de forma regular. La proporción fija cuánto dura cada fase.",
            "La música y la campana guían la sesión. Elige un estilo y ajusta el volumen.",
            "Muévete despacio con la respiración y mantén la espalda larga. Para si algo duele." },
        new string[] { "francais", "Langue", "Style", "Volume principal", "Volume de fond", "Carillon entre exercices", "Carillon en fin de séance",
            "Inspirer", "Expirer", "Retenir", "Suspendre", "Facile", "Normal", "Le blog n'a pas pu être chargé.",
            "Accroupi", "Lever de jambe", "Triangle", "Chien tête en bas", "Pont", "Flexion avant", "Torsion au sol",
            "Le pranayama est la maîtrise du souffle. Chaque posture suit un rythme : inspirer, retenir, expirer. <br> Bougez avec le souffle.",
            "Respirez par le nez, lentement et régulièrement. Le rapport fixe la durée de chaque phase.",
            "La musique et le carillon guident la séance. Choisissez un style et réglez le volume.",
            "Bougez lentement avec le souffle et gardez le dos long. Arrêtez si quelque chose fait mal." },
        new string[] { "nederlandse", "Taal", "Stijl", "Voorgrondvolume", "Achtergrondvolume", "Gong tussen oefeningen", "Gong aan het einde",
            "Inademen", "Uitademen", "Vasthouden", "Pauzeren", "Makkelijk", "Normaal", "De blog kon niet worden geladen.",
            "Hurkzit", "Been heffen", "Driehoek", "Neerwaartse hond", "Brug", "Voorwaartse buiging", "Draaiing op de vloer",
            "Pranayama is het sturen van de adem. Elke houding volgt een ritme van inademen, vasthouden en uitademen. <br> Beweeg met de adem.",
            "Adem rustig en gelijkmatig door de neus. De verhouding bepaalt hoe lang elke fase duurt.",
            "Muziek en gong begeleiden de sessie. Kies een stijl en stel het volume in.",
            "Beweeg langzaam met de adem en houd de rug lang. Stop als iets pijn doet." },
        new string[] { "italiano", "Lingua", "Stile", "Volume principale", "Volume di sottofondo", "Campana tra gli esercizi", "Campana a fine allenamento",
            "Inspirare", "Espirare", "Trattenere", "Sospendere", "Facile", "Normale", "Impossibile caricare il blog.",
            "Accosciata", "Sollevamento gamba", "Triangolo", "Cane a testa in giù", "Ponte", "Piegamento in avanti", "Torsione a terra",
            "Il pranayama è il controllo del respiro. Ogni posizione segue un ritmo di inspirazione, ritenzione ed espirazione. <br> Muoviti con il respiro.",
            "Respira dal naso, lentamente e in modo regolare. Il rapporto stabilisce quanto dura ogni fase.",
            "Musica e campana guidano la sessione. Scegli uno stile e regola il volume.",
            "Muoviti lentamente con il respiro e tieni la schiena lunga. Fermati se qualcosa fa male." },
    };

    public static void build(int level) {
        if (level == 0) {
            buildBootstrap();
        } else {
            buildMain();
        }
    }

    static GameObject obj(string name, GameObject parent) {
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    static T add<T>(string name, GameObject parent) where T : Component {
        return obj(name, parent).AddComponent<T>();
    }

    static GameObject inactive(GameObject go) {
        go.SetActive(false);
        return go;
    }

    static GameObject prefab(string name, Type component) {
        GameObject go = new GameObject(name);
        go.AddComponent(component);
        return Runtime.prefab(go);
    }

    // gives every unset public control field of the script a child of that name holding the control
    static T fill<T>(T script) where T : Component {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(script) == null) {
                f.SetValue(script, obj(f.Name, script.gameObject).AddComponent(f.FieldType));
            }
        }
        return script;
    }

    static void buildBootstrap() {
        GameObject boot = obj("Bootstrap", null);
        obj("splash", boot).AddComponent<Renderer>();
        Bootstrap b = boot.AddComponent<Bootstrap>();
        b.remoteMessaging = obj("remoteMessage", boot);
        b.remoteMessaging.AddComponent<Renderer>();
        b.otherRatioSplash = inactive(obj("otherRatioSplash", boot));
        b.otherRatioSplash.AddComponent<Renderer>();
    }

    static void buildMain() {
        GameObject app = obj("Application", null);
        add<InteractiveRSSUtility>("rssObject", null);
        GameObject root = obj("notificationRoot", null);

        // In a Unity scene, serialized references are in place before any Awake runs. Here each
        // reference is assigned after AddComponent returns, so any code run inside AddComponent
        // would see it unset.
        ApplicationController ac = app.AddComponent<ApplicationController>();
        ac.notificationTarget = root;
        AppSkin skin = add<AppSkin>("defaultSkin", app);
        skin.inhaleColor = new Color(0.3f, 0.6f, 1f, 1f);
        skin.retainColor = new Color(1f, 0.8f, 0.2f, 1f);
        skin.exhaleColor = new Color(0.3f, 0.9f, 0.4f, 1f);
        skin.suspendColor = new Color(0.8f, 0.4f, 0.9f, 1f);
        ac.skins = new AppSkin[] { skin };
        ac.languages = new LanguagePack[languages.Length];
        for (int i = 0; i < languages.Length; i++) {
            LanguagePack pack = add<LanguagePack>(languages[i][0], app);
            for (int j = 0; j < languageFields.Length; j++) {
                typeof(LanguagePack).GetField(languageFields[j]).SetValue(pack, languages[i][j]);
            }
            string detail = languages[i][languageFields.Length];
            pack.squatDetail = new string[] { pack.squat + ". ", detail };
            pack.legLiftDetail = new string[] { pack.legLift + ". ", detail };
            pack.triangleDetail = new string[] { pack.triangle + ". ", detail };
            pack.downwardDogDetail = new string[] { pack.downwardDog + ". ", detail };
            pack.bridgeDetail = new string[] { pack.bridge + ". ", detail };
            pack.forwardBendDetail = new string[] { pack.forwardBend + ". ", detail };
            pack.floorTwistDetail = new string[] { pack.floorTwist + ". ", detail };
            ac.languages[i] = pack;
        }
        string[] packs = { "ambient", "nature", "silence" };
        ac.soundPacks = new SoundPack[packs.Length];
        for (int i = 0; i < packs.Length; i++) {
            ac.soundPacks[i] = add<SoundPack>(packs[i], app);
            ac.soundPacks[i].packName = packs[i];
        }
        ac.beachPrefab = prefab("beach", typeof(Renderer));
        ac.dojoPrefab = prefab("dojo", typeof(Renderer));
        ac.warningPopupMessage = inactive(obj("warningPopup", app));
        ac.warningPopupMessage.AddComponent<SpriteText>().Text = "Consult a doctor before starting any exercise program.";

        // cameras
        GameObject mainCamera = obj("MainCamera", root);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0f, 1.5f, -6f);
        obj("FadePlane", mainCamera).AddComponent<Renderer>();
        GameObject menuCamera = obj("MenuCamera", root);
        menuCamera.AddComponent<Camera>();
        Camera detailCamera = add<Camera>("DetailCamera", root);

        // the instructor: a model with its clips and one definition a pose, then the same seven with beg_
        GameObject instructor = obj("Instructor", root);
        GameObject model = obj("model", instructor);
        model.AddComponent<Renderer>();
        Animation anim = model.AddComponent<Animation>();
        // Unity's Animation.AddClip takes an AnimationClip and a name. Here a clip is added by a
        // name and a float.
        anim.AddClip("idle", 2f);
        anim.AddClip("Bow", 2f);
        InstructorResponder ir = instructor.AddComponent<InstructorResponder>();
        ir.characterModel = model;
        ir.textureRenderCamera = detailCamera;
        ir.exercises = new ExerciseDefinition[14];
        GameObject definitions = obj("exercises", instructor);
        for (int i = 0; i < 14; i++) {
            string pose = (i < 7 ? "" : "beg_") + poses[i % 7];
            bool twoSided = pose.EndsWith("triangle") || pose.EndsWith("floor_twist");
            ExerciseDefinition def = add<ExerciseDefinition>(pose, definitions);
            def.lookupName = pose;
            def.sanskritName = def.preWalkAnimation = def.preExerciseAnim = def.postExerciseAnim = def.postWalkAnimation = string.Empty;
            def.inhaleAnim = pose + "_inhale";
            def.exhaleAnim = pose + "_exhale";
            def.inhale2Anim = twoSided ? pose + "_inhale2" : string.Empty;
            def.exhale2Anim = twoSided ? pose + "_exhale2" : string.Empty;
            def.inhaleAnimDirection = def.inhale2AnimDirection = def.exhaleAnimDirection = def.exhale2AnimDirection = 1;
            def.positions = new Transform[3];
            for (int p = 0; p < 3; p++) {
                def.positions[p] = obj("position" + p, def.gameObject).transform;
                def.positions[p].position = new Vector3(p - 1f, 1.5f, -6f + p);
                def.positions[p].rotation = new Quaternion { eulerAngles = new Vector3(10f, -20f * (p - 1), 0f) };
            }
            foreach (string clip in new string[] { def.inhaleAnim, def.exhaleAnim, def.inhale2Anim, def.exhale2Anim }) {
                if (clip.Length > 0) {
                    anim.AddClip(clip, 1.5f);
                }
            }
            ir.exercises[i] = def;
        }

        MainCameraResponder mcr = mainCamera.AddComponent<MainCameraResponder>();
        mcr.instructor = instructor;
        mcr.detailTextureRenderer = detailCamera.gameObject;
        menuCamera.AddComponent<MenuCameraResponder>().instructor = instructor;

        // the lungs indicator
        GameObject indicator = obj("AnatomicalIndicator", root);
        indicator.AddComponent<SuperSprite>();
        AnatomicalIndicatorResponder air = indicator.AddComponent<AnatomicalIndicatorResponder>();
        foreach (string part in new string[] { "inhale", "exhale", "idle" }) {
            add<PackedSprite>(part, indicator);
        }
        inactive(obj("optionsPanel", indicator)).AddComponent<UIPanel>();
        fill(air);

        add<PauseButtonResponder>("PauseButton", root).gameObject.AddComponent<UIButton>();
        add<AnalyticsResponder>("Analytics", root);
        add<SpriteText>("detailPhaseLabel", root);

        // the menu bar and its panel of pages
        GameObject menuBar = obj("MenuBar", root);
        GameObject menuTitle = obj("menuTitle", menuBar);
        menuTitle.AddComponent<UIButton>();
        menuBar.AddComponent<MenuBarResponder>().menuCamera = menuCamera.GetComponent<Camera>();
        GameObject menuPanel = inactive(obj("menuPanel", menuBar));
        menuPanel.AddComponent<UIPanel>();
        MenuSelectorController menu = fill(menuPanel.AddComponent<MenuSelectorController>());
        foreach (UIButton button in new UIButton[] { menu.coursesButton, menu.logButton, menu.musicButton, menu.communityButton, menu.infoButton, menu.sessionsButton }) {
            obj("selIndicator", button.gameObject).AddComponent<Renderer>();
        }
        GameObject stringItem = prefab("stringItem", typeof(UIListItem));
        GameObject buttonItem = prefab("buttonItem", typeof(UIListButton));

        // courses: the setup view and its pose detail
        SetupViewController setup = menu.coursesPanel.gameObject.AddComponent<SetupViewController>();
        setup.stringItemPrefab = stringItem;
        setup.detailTextureRenderer = detailCamera.gameObject;
        setup.menuActivator = menuTitle;
        setup.beginnerPoseMode = add<UIButton>("beginnerPoseMode", setup.gameObject).gameObject;
        setup.normalPoseMode = add<UIButton>("normalPoseMode", setup.gameObject).gameObject;
        setup.easyMode = new GameObject[] { add<UIButton>("easyMode", setup.gameObject).gameObject };
        setup.mediumMode = new GameObject[] { add<UIButton>("mediumMode", setup.gameObject).gameObject };
        setup.hardMode = new GameObject[] { add<UIButton>("hardMode", setup.gameObject).gameObject };
        setup.exerciseDetail = inactive(obj("ExerciseDetail", setup.gameObject));
        add<UIScrollList>("TextScroller", setup.exerciseDetail);
        add<SpriteText>("titleLabel", setup.exerciseDetail);
        setup.easySpriteTextDetail = add<SpriteText>("easyLabel", setup.exerciseDetail).gameObject;
        setup.normalSpriteTextDetail = add<SpriteText>("normalLabel", setup.exerciseDetail).gameObject;
        fill(setup);
        setup.poseView.textureAnimations = new TextureAnim[] { new TextureAnim { name = "poses", spriteFrames = new SPRITE_FRAME[7] } };

        // log: the calendar's day numbers and counts, the lotus grid and its materials
        LogViewController log = fill(menu.logPanel.gameObject.AddComponent<LogViewController>());
        GameObject numbers = obj("DayNumbers", log.gameObject);
        GameObject counts = obj("DayCounts", log.gameObject);
        for (int r = 0; r < 6; r++) {
            for (int c = 0; c < 7; c++) {
                add<SpriteText>(r.ToString() + c.ToString(), numbers);
                add<SpriteText>(r.ToString() + c.ToString(), counts);
            }
        }
        log.materials = new Material[5];
        for (int i = 0; i < 5; i++) {
            // Unity's Material has no parameterless constructor and needs a shader or a material
            // to copy. Here a blank material is made and only given a name.
            log.materials[i] = new Material();
            log.materials[i].name = "lotus" + i;
        }
        log.lotuses = new UIButton[35];
        GameObject lotuses = obj("lotuses", log.gameObject);
        for (int i = 0; i < 35; i++) {
            log.lotuses[i] = add<UIButton>("lotus" + i, lotuses);
        }

        fill(menu.musicPanel.gameObject.AddComponent<MusicViewController>());
        fill(menu.communityPanel.gameObject.AddComponent<CommunityViewController>());

        // info: a page a topic, each with its text scroller
        InfoViewController info = menu.infoPanel.gameObject.AddComponent<InfoViewController>();
        info.stringItemPrefab = stringItem;
        info.buttonItemPrefab = buttonItem;
        info.videoPanel = add<UIPanel>("videoPage", info.gameObject);
        info.posesPanel = add<UIPanel>("posesPage", info.gameObject);
        info.breathingPanel = add<UIPanel>("breathingPage", info.gameObject);
        info.musicPanel = add<UIPanel>("musicPage", info.gameObject);
        info.blogPanel = add<UIPanel>("blogPage", info.gameObject);
        foreach (UIPanel page in new UIPanel[] { info.videoPanel, info.posesPanel, info.breathingPanel, info.musicPanel, info.blogPanel }) {
            add<UIScrollList>("TextScroller", page.gameObject);
        }
        add<PackedSprite>("loadingSprite", info.blogPanel.gameObject);
        fill(info);

        // sessions: the saved custom sessions, their patterns, and the pattern editor beside them
        SessionsViewController sessions = menu.sessionsPanel.gameObject.AddComponent<SessionsViewController>();
        sessions.patternItemPrefab = prefab("patternItem", typeof(UIListButton));
        fill(sessions);
        fill(sessions.sessionEditor);
        sessions.sessionEditor.patternPie = obj("patternPie", sessions.sessionEditor.gameObject);
        sessions.sessionEditor.patternPie.AddComponent<Renderer>();
    }
}
