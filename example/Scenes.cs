// The host's part of the game: the two scenes the scripts expect, built in code as a Unity
// project's scene files would hold them (objects, components, hierarchy and inspector values),
// with blank placeholder art: textures, meshes, materials, sprites and sounds are named data only.
using System;
using UnityEngine;
using UnityEngine.UI;
using ChessEngine.Model;

static class Scenes
{
    /// <summary>
    /// These two names are the keys both for registering the builders below and for
    /// EngineHost.LoadScene; Program loads Loading first, and the loading object is given Main as
    /// the level to go to next.
    /// </summary>
    public const string Loading = "Loading";
    public const string Main = "Main";

    /// <summary>
    /// Must run before any scene is loaded, because it registers the builders that LoadScene looks
    /// up by name.
    /// </summary>
    public static void Register()
    {
        // Only the builder is stored here, so each load of a scene builds its objects fresh from
        // these methods.
        EngineHost.RegisterScene(Loading, BuildLoading);
        EngineHost.RegisterScene(Main, BuildMain);
        // Script Execution Order: the menu manager starts last, once the windows, squares, pieces,
        // camera and game it sets up from the saved options have started.
        EngineHost.SetExecutionOrder(typeof(MenuManagerScript), 100);
    }

    // The first scene: loads the main one and starts the Play Games services, kept across loads.
    static void BuildLoading()
    {
        new GameObject("Loading").AddComponent<LoadingBehaviourScript>().levelName = Main;
        GameObject services = new GameObject("GoogleServices");
        services.AddComponent<DontDestroyOnLoadScript>();
        services.AddComponent<StartGoogleServices>();
    }

    static void BuildMain()
    {
        // Menus is made first because both BuildMenus and BuildSpeaker hang their children on it.
        // The host finds it by the name "Menus" when it presses the speaker.
        GameObject menus = new GameObject("Menus");
        BuildChess();
        BuildCameras();
        BuildMenus(menus);
        BuildSpeaker(menus);
    }

    // "Chess": the game, the two piece factories, the squares and the board.
    static void BuildChess()
    {
        // The piece factories become children named White_Pieces and Black_Pieces. The host finds
        // both by those names to list the pieces.
        GameObject chess = new GameObject("Chess");
        BuildPieces(chess, true);
        BuildPieces(chess, false);

        GameObject board = Child(chess, "Board");
        // The board's material is named "Board"; its three textures are handed to the squares
        // factory further down, together with this object.
        board.AddComponent<Renderer>().sharedMaterial = Mat("Board");

        GameObject squares = Child(chess, "Squares");
        SquaresFactory factory = squares.AddComponent<SquaresFactory>();
        SquaresBehaviourScript behaviour = squares.AddComponent<SquaresBehaviourScript>();
        // The two selected materials carry "Selected" in their names; the host's board printout
        // marks a square as selected only when its material name contains that word.
        factory.squareMaterials = new SquaresFactory.SquareMaterials
        {
            White = Mat("Square_White"),
            Black = Mat("Square_Black"),
            WhiteSelected = Mat("Square_White_Selected"),
            BlackSelected = Mat("Square_Black_Selected")
        };
        // The behaviour gets the very Material instances the factory holds, not new ones with the
        // same name, so both scripts refer to the same two objects.
        behaviour.matWhiteSelected = factory.squareMaterials.WhiteSelected;
        behaviour.matBlackSelected = factory.squareMaterials.BlackSelected;
        factory.squarePrefabs = new SquaresFactory.SquarePrefabs
        {
            White = SquarePrefab("Square_White", factory.squareMaterials.White),
            Black = SquarePrefab("Square_Black", factory.squareMaterials.Black)
        };
        // Three look sets of square textures, each with plain and base textures for both colours.
        // The board and environment below also get three textures each.
        factory.squareTextures = new SquaresFactory.SquareTextures[3];
        for (int i = 0; i < 3; i++)
        {
            factory.squareTextures[i] = new SquaresFactory.SquareTextures
            {
                White = Tex("squares" + i + "_white"),
                Black = Tex("squares" + i + "_black"),
                WhiteBase = Tex("squares" + i + "_white_base"),
                BlackBase = Tex("squares" + i + "_black_base")
            };
        }
        // The factory is given the board object itself, so it holds a reference to the one Board
        // child made above.
        factory.board = board;
        factory.boardTextures = new[] { Tex("board_0"), Tex("board_1"), Tex("board_2") };

        // The managers are added after both piece factories and the squares are set up, so their
        // fields are filled in before the engine starts any of these components.
        chess.AddComponent<ChessManager>();
        chess.AddComponent<GameManager>();
    }

    // One side's factory, with its prefabs, its five mesh sets (set 4 is the 3D one), its
    // materials, sounds and the materials that mark a selected piece, a check and a mate.
    static void BuildPieces(GameObject chess, bool white)
    {
        string colour = white ? "White" : "Black";
        // The child is named "White_Pieces" or "Black_Pieces", which are the exact names the host
        // looks up.
        GameObject pieces = Child(chess, colour + "_Pieces");
        // This AudioSource sits on the same object as the behaviour that holds the move and check
        // clips.
        pieces.AddComponent<AudioSource>();
        PiecesFactory factory = pieces.AddComponent<PiecesFactory>();
        PiecesBehaviourScript behaviour = pieces.AddComponent<PiecesBehaviourScript>();
        behaviour.matSelected = Mat("Piece_Selected");
        behaviour.matCheck = Mat("Piece_Check");
        // The capturable material is named "Piece_CheckMate". Because that name also starts with
        // "Piece_Check", the host's board printout tests for the longer name first, or a mated
        // piece would be listed as in check.
        behaviour.matCapturable = Mat("Piece_CheckMate");
        behaviour.moveAudio = Named(new AudioClip(), "move");
        behaviour.checkAudio = Named(new AudioClip(), "check");

        factory.white = white;
        // A single-element array holding the side's flat material. The prefabs below share this
        // same array instance.
        factory.material = new[] { Mat(colour + "_Piece") };
        // Five sets, indexed 0 to 4; each set's mesh names carry their set number, for example
        // "Knight_3", and every set uses the side's "_Piece_3D" material.
        factory.meshs = new PiecesFactory.PieceMeshs[5];
        for (int set = 0; set < 5; set++)
        {
            factory.meshs[set] = new PiecesFactory.PieceMeshs
            {
                pawn = PieceMesh("Pawn", set),
                rook = PieceMesh("Rook", set),
                knight = PieceMesh("Knight", set),
                bishop = PieceMesh("Bishop", set),
                queen = PieceMesh("Queen", set),
                king = PieceMesh("King", set),
                materials = new[] { Mat(colour + "_Piece_3D") }
            };
        }
        // The prefabs take their meshes from set 0 and the flat material array, not from the 3D
        // set.
        factory.piecePrefabs = new PiecesFactory.PiecePrefabs
        {
            pawn = PiecePrefab("Pawn", factory.meshs[0].pawn, factory.material),
            rook = PiecePrefab("Rook", factory.meshs[0].rook, factory.material),
            knight = PiecePrefab("Knight", factory.meshs[0].knight, factory.material),
            bishop = PiecePrefab("Bishop", factory.meshs[0].bishop, factory.material),
            queen = PiecePrefab("Queen", factory.meshs[0].queen, factory.material),
            king = PiecePrefab("King", factory.meshs[0].king, factory.material)
        };
    }

    static GameObject PiecePrefab(string kind, Mesh mesh, Material[] materials)
    {
        GameObject prefab = new GameObject(kind);
        // The tag is the piece kind, so a prefab built for "Queen" is tagged "Queen".
        prefab.tag = kind;
        // With this scale, the placeholder collider box of 1.4 by 1 by 1.4 becomes 1.26 wide and
        // 0.8 high. The host's taps 0.4 above a square therefore land inside a standing piece.
        prefab.transform.localScale = new Vector3(0.9f, 0.8f, 0.9f);
        prefab.AddComponent<MeshFilter>().mesh = mesh;
        // The collider uses the same placeholder mesh as the filter, so its shape is the box set
        // by the mesh's bounds.
        prefab.AddComponent<MeshCollider>().sharedMesh = mesh;
        prefab.AddComponent<Renderer>().sharedMaterials = materials;
        prefab.AddComponent<PieceBehaviourScript>();
        // Marked as an asset so that it serves as a template for the factory to copy rather than
        // an object in the scene.
        EngineHost.MakeAsset(prefab);
        return prefab;
    }

    // A placeholder mesh: a name holding the piece's kind, and the box its collider takes.
    static Mesh PieceMesh(string kind, int set)
    {
        Mesh mesh = Named(new Mesh(), kind + "_" + set);
        // The bounds are centred 0.5 up with a height of 1, so the box runs from the piece's base
        // at y 0 to y 1, and spans 0.7 each way across.
        mesh.bounds = new Bounds(new Vector3(0f, 0.5f, 0f), new Vector3(1.4f, 1f, 1.4f));
        return mesh;
    }

    static GameObject SquarePrefab(string name, Material material)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Renderer>().sharedMaterial = material;
        BoxCollider collider = prefab.AddComponent<BoxCollider>();
        // The collider is 2 by 0.1 by 2, centred 0.05 below the origin, so its top face lies at y
        // 0. Its half-width of 1 covers the host's tap offsets of up to 0.85 from the square's
        // centre.
        collider.center = new Vector3(0f, -0.05f, 0f);
        collider.size = new Vector3(2f, 0.1f, 2f);
        EngineHost.MakeAsset(prefab);
        return prefab;
    }

    // "Cameras": the eight views, odd ids on White's side and even ids on Black's: 1-2
    // perspective side views, 3-4 orthographic side views, 5-6 top perspective, 7-8 top
    // orthographic. The camera itself is a child tagged as the main camera.
    static void BuildCameras()
    {
        GameObject cameras = new GameObject("Cameras");
        CameraBehaviourScript behaviour = cameras.AddComponent<CameraBehaviourScript>();
        // Views come in pairs. Even indexes sit at z -16 facing along +z, and odd indexes sit at z
        // +16 turned 180 degrees. The pan ranges change sign for Black so that panning follows
        // that player's view. Zoom runs from 30 to 60 for perspective views and from 6 to 12 for
        // orthographic ones. Only the first view is enabled.
        behaviour.views = new[]
        {
            View(true, new Vector3(0f, 18f, -16f), new Vector3(50f, 0f, 0f), false, new Vector2(30f, 60f), new Vector2(-6f, 6f), new Vector2(-10f, -20f)),
            View(false, new Vector3(0f, 18f, 16f), new Vector3(50f, 180f, 0f), false, new Vector2(30f, 60f), new Vector2(6f, -6f), new Vector2(10f, 20f)),
            View(false, new Vector3(0f, 18f, -16f), new Vector3(50f, 0f, 0f), true, new Vector2(6f, 12f), new Vector2(-6f, 6f), new Vector2(-10f, -20f)),
            View(false, new Vector3(0f, 18f, 16f), new Vector3(50f, 180f, 0f), true, new Vector2(6f, 12f), new Vector2(6f, -6f), new Vector2(10f, 20f)),
            View(false, new Vector3(0f, 26f, 0f), new Vector3(90f, 0f, 0f), false, new Vector2(30f, 60f), new Vector2(-6f, 6f), new Vector2(6f, -6f)),
            View(false, new Vector3(0f, 26f, 0f), new Vector3(90f, 180f, 0f), false, new Vector2(30f, 60f), new Vector2(6f, -6f), new Vector2(-6f, 6f)),
            View(false, new Vector3(0f, 26f, 0f), new Vector3(90f, 0f, 0f), true, new Vector2(6f, 12f), new Vector2(-6f, 6f), new Vector2(6f, -6f)),
            View(false, new Vector3(0f, 26f, 0f), new Vector3(90f, 180f, 0f), true, new Vector2(6f, 12f), new Vector2(6f, -6f), new Vector2(-6f, 6f))
        };
        GameObject camera = new GameObject("Camera");
        // Camera.main returns the camera tagged "MainCamera"; the host's tap and camera commands
        // use it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.parent = cameras.transform;
        // The camera starts at view 0: 18 up and 16 behind White's side, tilted 50 degrees down
        // toward the board.
        camera.transform.position = behaviour.views[0].position;
        camera.transform.rotation = Quaternion.Euler(behaviour.views[0].rotation);
    }

    static CameraBehaviourScript.ViewProperty View(bool enabled, Vector3 position, Vector3 rotation, bool orthographic, Vector2 zoom, Vector2 panX, Vector2 panZ)
    {
        // Every view shares the same clip range of 0.3 to 100. The two pan ranges are stored in
        // order, first for x and then for z.
        return new CameraBehaviourScript.ViewProperty
        {
            enabled = enabled,
            position = position,
            rotation = rotation,
            orthographic = orthographic,
            zoomMinMax = zoom,
            near = 0.3f,
            far = 100f,
            pan = new[] { panX, panZ }
        };
    }

    // "Menus": the menu manager with its sound and environment, and every window as a child.
    static void BuildMenus(GameObject menus)
    {
        menus.AddComponent<AudioSource>();
        GUISkin skin = Named(new GUISkin(), "Skin");
        // Five blank styles fill the skin's customStyles array, which is shared by every window
        // built below.
        skin.customStyles = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle() };

        MenuBarScript menuBar = Window<MenuBarScript>(menus, "MenuBar", skin, "", 80f, 0f, MenuWindowScript.Aligments.left_up);
        // The menu bar is the only window this builder marks as shown.
        menuBar.show = true;
        menuBar.sliderIcon = Tex("menu_slider");
        string[,] bar =
        {
            { "menu_main", "ShowMainMenu" }, { "menu_captured", "ShowCapturedPieces" },
            { "menu_history", "ShowMoveHistory" }, { "menu_undo", "UndoMove" },
            { "menu_custom_chess", "ShowCustomChess" }, { "menu_custom_view", "ShowCustomView" },
            { "menu_exit", "ShowExitDialog" }
        };
        // The array is sized from the table's rows, and each row supplies one icon name and one
        // function name, with Menus as the target object. The two columns must stay paired row by
        // row.
        menuBar.menuElements = new MenuBarScript.MenuElement[bar.GetLength(0)];
        for (int i = 0; i < menuBar.menuElements.Length; i++)
        {
            menuBar.menuElements[i] = new MenuBarScript.MenuElement { icon = Tex(bar[i, 0]), script = menus, function = bar[i, 1] };
        }

        // Black's window starts at code 16 and White's at 0, so codes 0 to 15 belong to White's
        // pieces and 16 to 31 to Black's. For example, the fourth icon in Black's window is named
        // from code 19.
        CapturedWindow(menus, "BlackPiecesCaptured", skin, "Black pieces captured", MenuWindowScript.Aligments.left_up, 16);
        CapturedWindow(menus, "WhitePiecesCaptured", skin, "White pieces captured", MenuWindowScript.Aligments.right_up, 0);

        Window<MoveHistoryWindowScript>(menus, "MovesHistory", skin, "", 240f, 300f, MenuWindowScript.Aligments.right_up);

        ThinkingWindowScript thinking = Window<ThinkingWindowScript>(menus, "Thinking", skin, "Thinking", 240f, 100f, MenuWindowScript.Aligments.right_up);
        thinking.menuElements = new[]
        {
            new ThinkingWindowScript.MenuElement { icon = new[] { Tex("thinking_black"), Tex("thinking_white") }, script = menus, function = "DoMove" }
        };

        MainMenuWindowScript mainMenu = Window<MainMenuWindowScript>(menus, "MainMenu", skin, "Main Menu", 300f, 335f, MenuWindowScript.Aligments.center_center);
        string[,] main =
        {
            { "main_start", "", "" }, { "main_restart", "Restart Level", "RestartLevel" },
            { "main_options", "Options", "ShowOptions" }, { "main_online", "Online Game", "StartMultiplayer" }
        };
        // Like the menu bar, the size comes from the table's rows. The columns are icon, label and
        // function, read in that order.
        mainMenu.menuElements = new MainMenuWindowScript.MenuElement[main.GetLength(0)];
        for (int i = 0; i < mainMenu.menuElements.Length; i++)
        {
            mainMenu.menuElements[i] = new MainMenuWindowScript.MenuElement { icon = Tex(main[i, 0]), label = main[i, 1], script = menus, function = main[i, 2] };
        }

        Window<SelectLevelWindowScript>(menus, "SelectLevel", skin, "Select Level", 455f, 455f, MenuWindowScript.Aligments.center_center);
        // The players sit side by side, as the game starts them (camera auto-rotation on), so the
        // custom view's player position button first turns them face to face.
        OptionsWindowScript options = Window<OptionsWindowScript>(menus, "Options", skin, "Options", 420f, 460f, MenuWindowScript.Aligments.center_center);
        options.isFaceToFace = false;
        options.isSideBySide = true;
        Window<GameResultWindowScript>(menus, "GameResult", skin, "Game Result", 420f, 230f, MenuWindowScript.Aligments.center_center);
        Window<ExitWindowScript>(menus, "ExitDialog", skin, "Exit", 310f, 160f, MenuWindowScript.Aligments.center_center);
        Window<LobbyWindowScript>(menus, "LobbyDialog", skin, "Online Game", 350f, 160f, MenuWindowScript.Aligments.center_center);

        CustomChessWindowScript customChess = Window<CustomChessWindowScript>(menus, "CustomChess", skin, "Custom Chess", 258f, 86f, MenuWindowScript.Aligments.center_down);
        string[,] chess =
        {
            { "custom_pieces", "NextPieces" }, { "custom_squares", "NextSquares" },
            { "custom_boards", "NextBoards" }, { "custom_environment", "NextEnv" }
        };
        customChess.menuElements = new CustomChessWindowScript.MenuElement[chess.GetLength(0)];
        for (int i = 0; i < customChess.menuElements.Length; i++)
        {
            customChess.menuElements[i] = new CustomChessWindowScript.MenuElement { icon = Tex(chess[i, 0]), script = menus, function = chess[i, 1] };
        }

        CustomViewWindowScript customView = Window<CustomViewWindowScript>(menus, "CustomView", skin, "Custom View", 258f, 86f, MenuWindowScript.Aligments.center_down);
        // The camera button holds four icons, one for each pair of the eight views built in
        // BuildCameras. The 2D/3D button holds two icons.
        customView.menuElements = new[]
        {
            new CustomViewWindowScript.MenuElement { icon = new[] { Tex("view_cameras_1_2"), Tex("view_cameras_3_4"), Tex("view_cameras_5_6"), Tex("view_cameras_7_8") }, script = menus, function = "NextCamera" },
            new CustomViewWindowScript.MenuElement { icon = new[] { Tex("view_switch_player") }, script = menus, function = "SwitchPlayerView" },
            new CustomViewWindowScript.MenuElement { icon = new[] { Tex("view_player_position") }, script = menus, function = "SwitchPlayerPosition" },
            new CustomViewWindowScript.MenuElement { icon = new[] { Tex("view_2d"), Tex("view_3d") }, script = menus, function = "Switch2D3D" }
        };

        Window<OpponentsWindowScript>(menus, "Opponents", skin, "", 583f, 50f, MenuWindowScript.Aligments.center_up);

        // The manager is added after every window has become a child of Menus; its environment
        // material and three textures are set just after this.
        MenuManagerScript manager = menus.AddComponent<MenuManagerScript>();
        manager.envMaterial = Mat("Environment");
        manager.envTextures = new[] { Tex("environment_0"), Tex("environment_1"), Tex("environment_2") };
    }

    // A captured-pieces window: the player's icons and the sixteen pieces of one colour,
    // whose identifier codes start at firstCode.
    static void CapturedWindow(GameObject menus, string name, GUISkin skin, string caption, MenuWindowScript.Aligments alignment, int firstCode)
    {
        PiecesCapturedWindowScript window = Window<PiecesCapturedWindowScript>(menus, name, skin, caption, 250f, 165f, alignment);
        window.computerIcon = Tex("icon_computer");
        window.humanIcon = Tex("icon_human");
        window.defaultIcon = Tex("icon_avatar");
        window.pieceIcon = new PiecesCapturedWindowScript.PieceCaptured[16];
        for (int i = 0; i < 16; i++)
        {
            // The texture name is "icon_" followed by the enum's text for the code; a code with no
            // named member would give its number instead.
            window.pieceIcon[i] = new PiecesCapturedWindowScript.PieceCaptured { icon = Tex("icon_" + (Piece.PieceIdentifierCodes)(firstCode + i)) };
        }
    }

    static T Window<T>(GameObject menus, string name, GUISkin skin, string caption, float width, float height, MenuWindowScript.Aligments alignment) where T : MenuWindowScript
    {
        // Each window is a child of Menus with its own name. The skin, caption, size and alignment
        // are all set before the window script's Start runs.
        T window = Child(menus, name).AddComponent<T>();
        window.skin = skin;
        window.caption = caption;
        window.size = new Vector2(width, height);
        window.globalAligment = alignment;
        return window;
    }

    // The speaker icon: a UI button whose click the host wires to MenuManagerScript.SetAudioVolume
    // and AudioBehaviourScript.SwitchSprite; one sprite a volume step (full, off, low, medium).
    static void BuildSpeaker(GameObject menus)
    {
        GameObject speaker = Child(menus, "Speaker");
        // The Image sprite is what the host prints for the speaker and what the icon's click
        // switches.
        speaker.AddComponent<Image>();
        AudioBehaviourScript audio = speaker.AddComponent<AudioBehaviourScript>();
        audio.audioSprites = new[] { Named(new Sprite(), "speaker_full"), Named(new Sprite(), "speaker_off"), Named(new Sprite(), "speaker_low"), Named(new Sprite(), "speaker_medium") };
        // The speaker starts on the first sprite, "speaker_full", which matches the first volume
        // step.
        speaker.GetComponent<Image>().sprite = audio.audioSprites[0];
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Parenting through the transform puts the child under its parent in the hierarchy, so
        // names like "Speaker" sit beneath "Menus".
        child.transform.parent = parent.transform;
        return child;
    }

    static Texture2D Tex(string name)
    {
        // Every texture is a blank 64 by 64 image that is told apart only by its name.
        return Named(new Texture2D(64, 64), name);
    }

    static Material Mat(string name)
    {
        return Named(new Material(), name);
    }

    static T Named<T>(T asset, string name) where T : UnityEngine.Object
    {
        // The same object is returned, so a new asset can be named within an initializer or a
        // return statement.
        asset.name = name;
        return asset;
    }
}
