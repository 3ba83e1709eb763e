/*
 * Options panel for player types, engine, camera rotation and piece behaviour, built on the
 * animated window base. WindowFunction draws each option as a toggle plus a labelled button: a
 * toggle change writes the local flag and calls Manager, while a button only calls Manager, and
 * either one plays Audio. SaveOptions writes the flags and ids as attributes of a single Setup
 * element in an XML file; LoadOptions reads them back, uses a default for each missing attribute,
 * and applies every value through Manager. Manager and Audio must be set before the window is
 * drawn or loads options.
 */
using System;
using System.Xml;
using UnityEngine;

public class OptionsWindowScript : MenuWindowScript
{
    /// <summary>
    /// Human and Computer are separate flags per side; the defaults make White human and Black
    /// computer.
    /// </summary>
    public bool isWhiteHumanSelected = true;
    public bool isWhiteComputerSelected;
    public bool isBlackHumanSelected;
    public bool isBlackComputerSelected = true;
    public bool isMouseSelected = true;
    /// <summary>
    /// Engine choice is held in three flags; SaveOptions checks Squirrel first, then Dolphin, and
    /// saves Mouse when neither is set.
    /// </summary>
    public bool isDolphinSelected;
    public bool isSquirrelSelected;
    public bool isJumpSelected = true;
    public bool isShowCapturedSelected = true;
    public bool isFaceToFace = true;
    public bool isCamAutoRotation = true;
    public bool isCamRotate = true;
    public bool isSideBySide;
    public bool isCamFlip;
    /// <summary>
    /// These ids are written to and read from the options file as plain integers.
    /// </summary>
    public int activeCameraId = 1;
    public int envId;
    public int boardId;
    public int squaresId;
    public int piecesId;
    public int lastPiecesId;
    public bool isCapturedWindowShown;
    public bool isMoveHistoryWindowShown = true;

    /// <summary>
    /// Extra height added when both players are human; every section below the player box is pushed
    /// down by it.
    /// </summary>
    float yoffset;
    GUIStyle myButtonStyle;
    GUIStyle myOtherButtonStyle;

    protected override void Start() {
        base.Start();
        speed = 40;
        currentSize = size;
        // Starts one window-height above the top edge and centered horizontally, with currentSize
        // already equal to size so only the position animates.
        position = new Vector2((aspect.x - size.x) / 2, -size.y);
        currentPosition = position;
        // Same GUIStyle object as the skin's, so the font style changes in WindowFunction apply to
        // that skin style too.
        myButtonStyle = skin.customStyles[1];
        // Copied so the larger font size leaves the skin's button style unchanged.
        myOtherButtonStyle = new GUIStyle(skin.button);
        myOtherButtonStyle.fontSize = 18;
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary>
    /// With both players human, sets yoffset to 70 and grows the window and the Manager offset by
    /// it. Otherwise it removes whatever yoffset was added and resets it, so with yoffset already 0
    /// the call changes nothing.
    /// </summary>
    private void HandleExtendedOptions() {
        if(isWhiteHumanSelected && isBlackHumanSelected) {
            yoffset = 70;
            Manager.AddYOffsetToOffsetOptions(yoffset);
            size.y += yoffset;
        } else {
            Manager.AddYOffsetToOffsetOptions(-yoffset);
            size.y -= yoffset;
            yoffset = 0;
        }
    }

    /// <summary>
    /// Label of the start button, rebuilt on every draw.
    /// </summary>
    string txt = string.Empty;

    protected override void WindowFunction(int windowID) {
        // Draws while shown, and while hidden only until position and size reach their targets, so
        // closing still animates.
        if(show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y))) {
            // Height size.y - 87 leaves room for the button row drawn at size.y - 60.
            GUI.Box(new Rect(10, 22, size.x - 20, size.y - 87), string.Empty);
            GUI.Box(new Rect(20, 30, size.x - 40, 120 + yoffset), "Player White", skin.customStyles[2]);
            // Bold marks the selected option; it is set before each button because all of them
            // share myButtonStyle.
            myButtonStyle.fontStyle = isWhiteHumanSelected ? FontStyle.Bold : FontStyle.Normal;
            // b keeps the value before the toggle so a change made this frame can be detected.
            var b = isWhiteHumanSelected;
            isWhiteHumanSelected = GUI.Toggle(new Rect(25, 65, 20, 12), isWhiteHumanSelected, string.Empty, skin.customStyles[0]);
            if(isWhiteHumanSelected != b) {
                Manager.SetPlayerWhiteAsHuman(isWhiteHumanSelected);
                this.Audio.Play();
            }
            // Clicking an option that is already selected does nothing; only an unselected Human
            // or Computer button calls Manager.
            if(GUI.Button(new Rect(45, 55, 80, 30), "Human", myButtonStyle) && !isWhiteHumanSelected) {
                Manager.SetPlayerWhiteAsHuman(true);
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isWhiteComputerSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isWhiteComputerSelected;
            isWhiteComputerSelected = GUI.Toggle(new Rect(145, 65, 20, 12), isWhiteComputerSelected, string.Empty, skin.customStyles[0]);
            if(isWhiteComputerSelected != b) {
                Manager.SetPlayerWhiteAsComputer(isWhiteComputerSelected);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(165, 55, 80, 30), "Computer", myButtonStyle) && !isWhiteComputerSelected) {
                Manager.SetPlayerWhiteAsComputer(true);
                this.Audio.Play();
            }

            GUI.Label(new Rect(20, 90, size.x - 40, 30), "Player Black", skin.customStyles[3]);
            myButtonStyle.fontStyle = isBlackHumanSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isBlackHumanSelected;
            isBlackHumanSelected = GUI.Toggle(new Rect(25, 125, 20, 12), isBlackHumanSelected, string.Empty, skin.customStyles[0]);
            if(isBlackHumanSelected != b) {
                Manager.SetPlayerBlackAsHuman(isBlackHumanSelected);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(45, 115, 80, 30), "Human", myButtonStyle) && !isBlackHumanSelected) {
                Manager.SetPlayerBlackAsHuman(true);
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isBlackComputerSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isBlackComputerSelected;
            isBlackComputerSelected = GUI.Toggle(new Rect(145, 125, 20, 12), isBlackComputerSelected, string.Empty, skin.customStyles[0]);
            if(isBlackComputerSelected != b) {
                Manager.SetPlayerBlackAsComputer(isBlackComputerSelected);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(165, 115, 80, 30), "Computer", myButtonStyle) && !isBlackComputerSelected) {
                Manager.SetPlayerBlackAsComputer(true);
                this.Audio.Play();
            }

            // This section and the ones below move down by yoffset.
            GUI.Box(new Rect(20, 155 + yoffset, size.x - 40, 70), "Engines <size=15>(affect all levels)</size>", skin.customStyles[2]);
            myButtonStyle.fontStyle = isMouseSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isMouseSelected;
            isMouseSelected = GUI.Toggle(new Rect(25, 195 + yoffset, 20, 12), isMouseSelected, string.Empty, skin.customStyles[0]);
            if(isMouseSelected != b) {
                // Unchecking Mouse falls back to Squirrel.
                if(isMouseSelected) {
                    Manager.SetEngine("Mouse");
                } else {
                    Manager.SetEngine("Squirrel");
                }
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(45, 185 + yoffset, 80, 30), "Mouse\n<size=11>(Easy)</size>", myButtonStyle) && !isMouseSelected) {
                Manager.SetEngine("Mouse");
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isSquirrelSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isSquirrelSelected;
            isSquirrelSelected = GUI.Toggle(new Rect(145, 195 + yoffset, 20, 12), isSquirrelSelected, string.Empty, skin.customStyles[0]);
            // Checking or unchecking Squirrel both select Squirrel.
            if(isSquirrelSelected != b) {
                Manager.SetEngine("Squirrel");
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(165, 185 + yoffset, 80, 30), "Squirrel\n<size=11>(Medium)</size>", myButtonStyle) && !isSquirrelSelected) {
                Manager.SetEngine("Squirrel");
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isDolphinSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isDolphinSelected;
            isDolphinSelected = GUI.Toggle(new Rect(265, 195 + yoffset, 20, 12), isDolphinSelected, string.Empty, skin.customStyles[0]);
            if(isDolphinSelected != b) {
                // Unchecking Dolphin also falls back to Squirrel.
                if(isDolphinSelected) {
                    Manager.SetEngine("Dolphin");
                } else {
                    Manager.SetEngine("Squirrel");
                }
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(285, 185 + yoffset, 80, 30), "Dolphin\n<size=11>(Hard)</size>", myButtonStyle) && !isDolphinSelected) {
                Manager.SetEngine("Dolphin");
                this.Audio.Play();
            }
            
            GUI.Box(new Rect(20, 230 + yoffset, size.x - 40, 65), "Camera's rotation", skin.customStyles[2]);
            myButtonStyle.fontStyle = isCamAutoRotation ? FontStyle.Bold : FontStyle.Normal;
            b = isCamAutoRotation;
            isCamAutoRotation = GUI.Toggle(new Rect(25, 265 + yoffset, 20, 12), isCamAutoRotation, string.Empty, skin.customStyles[0]);
            if(isCamAutoRotation != b) {
                Manager.SetCamAutoRotation(isCamAutoRotation);
                this.Audio.Play();
            }
            // Unlike the Human and Computer buttons, Auto toggles: it always calls Manager with
            // the opposite of the current flag.
            if(GUI.Button(new Rect(45, 255 + yoffset, 80, 30), "Auto", myButtonStyle)) {
                Manager.SetCamAutoRotation(!isCamAutoRotation);
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isCamRotate ? FontStyle.Bold : FontStyle.Normal;
            b = isCamRotate;
            // Rotate and Flip are two views of one mode: Rotate passes its own value, and Flip
            // passes its negation, so checking Flip selects false.
            isCamRotate = GUI.Toggle(new Rect(145, 265 + yoffset, 20, 12), isCamRotate, string.Empty, skin.customStyles[0]);
            if(isCamRotate != b) {
                Manager.SetCamRotationMode(isCamRotate);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(165, 255 + yoffset, 80, 30), "Rotate", myButtonStyle) && !isCamRotate) {
                Manager.SetCamRotationMode(true);
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isCamFlip ? FontStyle.Bold : FontStyle.Normal;
            b = isCamFlip;
            isCamFlip = GUI.Toggle(new Rect(265, 265 + yoffset, 20, 12), isCamFlip, string.Empty, skin.customStyles[0]);
            if(isCamFlip != b) {
                Manager.SetCamRotationMode(!isCamFlip);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(285, 255 + yoffset, 80, 30), "Flip", myButtonStyle) && !isCamFlip) {
                Manager.SetCamRotationMode(false);
                this.Audio.Play();
            }
            
            
            GUI.Box(new Rect(20, 300 + yoffset, size.x - 40, 70), "Pieces", skin.customStyles[2]);
            myButtonStyle.fontStyle = isJumpSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isJumpSelected;
            isJumpSelected = GUI.Toggle(new Rect(25, 335 + yoffset, 20, 12), isJumpSelected, string.Empty, skin.customStyles[0]);
            if(isJumpSelected != b) {
                Manager.SetJump(isJumpSelected);
                this.Audio.Play();
            }
            // Jump and Show Captured buttons toggle their option, like Auto.
            if(GUI.Button(new Rect(45, 325 + yoffset, 80, 30), "Jump", myButtonStyle)) {
                Manager.SetJump(!isJumpSelected);
                this.Audio.Play();
            }
            myButtonStyle.fontStyle = isShowCapturedSelected ? FontStyle.Bold : FontStyle.Normal;
            b = isShowCapturedSelected;
            isShowCapturedSelected = GUI.Toggle(new Rect(145, 335 + yoffset, 20, 12), isShowCapturedSelected, string.Empty, skin.customStyles[0]);
            if(isShowCapturedSelected != b) {
                Manager.SetShowCaptured(isShowCapturedSelected);
                this.Audio.Play();
            }
            if(GUI.Button(new Rect(165, 325 + yoffset, 80, 30), "Show\nCaptured", myButtonStyle)) {
                Manager.SetShowCaptured(!isShowCapturedSelected);
                this.Audio.Play();
            }

            // Bottom row, positioned from the right and bottom edges so it follows size; each
            // button sits on a same-sized Box drawn as its backdrop.
            GUI.Box(new Rect(size.x - 370, size.y - 60, 100, 50), string.Empty);
            // Back, Start, Close and the corner X all call Manager.ShowOptions first; Close also
            // calls ShowMainMenu.
            if(GUI.Button(new Rect(size.x - 370, size.y - 60, 100, 50), "< Back", myOtherButtonStyle)) {
                Manager.ShowOptions();
                this.Audio.Play();
            }

            // For example, White human and Black computer gives "Start a Level" over "Human vs
            // Computer".
            if(isWhiteHumanSelected && isBlackHumanSelected) {
                txt = "New Game\n<size=11>Human vs Human</size>";
            } else {
                txt = "Start a Level\n<size=11>" + (isWhiteHumanSelected ? "Human" : "Computer") + " vs " + (isBlackHumanSelected ? "Human" : "Computer") + "</size>";
            }
            GUI.Box(new Rect(size.x - 265, size.y - 60, 150, 50), string.Empty);
            if(GUI.Button(new Rect(size.x - 265, size.y - 60, 150, 50), txt, myOtherButtonStyle)) {
                Manager.ShowOptions();
                // Human vs Human skips level selection and starts level 1 directly.
                if(isWhiteHumanSelected && isBlackHumanSelected) {
                    Manager.ShowMainMenu();
                    Manager.StartNewLevel(1);
                } else {
                    Manager.ShowSelectLevel();
                }
                this.Audio.Play();
            }

            GUI.Box(new Rect(size.x - 110, size.y - 60, 100, 50), string.Empty);
            if(GUI.Button(new Rect(size.x - 110, size.y - 60, 100, 50), "Close", myOtherButtonStyle)) {
                Manager.ShowOptions();
                Manager.ShowMainMenu();
                this.Audio.Play();
            }

            // Small close button in the top-right corner of the window.
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if(GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X ..")) {
                Manager.ShowOptions();
                this.Audio.Play();
            }
        }
    }

    /// <summary>
    /// Writes one Setup root element with every option as an attribute: booleans as "true" or
    /// "false", camera mode as "Rotate" or "Flip", ids as integers. A save error is logged and not
    /// rethrown, so the caller is not told of the failure.
    /// </summary>
    public void SaveOptions(string fileName) {
        var doc = new XmlDocument();

        var setup = doc.CreateElement("Setup");
        doc.AppendChild(setup);
        Debug.Log("Engine : " + (isSquirrelSelected ? "Squirrel" : isDolphinSelected ? "Dolphin" : "Mouse"));
        setup.SetAttribute("Jump", isJumpSelected ? "true" : "false");
        setup.SetAttribute("ShowCapturedPieces", isShowCapturedSelected ? "true" : "false");
        setup.SetAttribute("Camera", activeCameraId.ToString());
        setup.SetAttribute("CamAutoRotation", isCamAutoRotation ? "true" : "false");
        setup.SetAttribute("CamRotationMode", isCamRotate ? "Rotate" : "Flip");
        setup.SetAttribute("Environment", envId.ToString());
        setup.SetAttribute("Board", boardId.ToString());
        setup.SetAttribute("Squares", squaresId.ToString());
        setup.SetAttribute("Pieces", piecesId.ToString());
        setup.SetAttribute("LastPieces", lastPiecesId.ToString());
        setup.SetAttribute("WhitePlayer", isWhiteHumanSelected ? "Human" : "Computer");
        setup.SetAttribute("BlackPlayer", isBlackHumanSelected ? "Human" : "Computer");
        // Same precedence as the log line above: Squirrel, then Dolphin, then Mouse.
        setup.SetAttribute("Engine", isSquirrelSelected ? "Squirrel" : isDolphinSelected ? "Dolphin" : "Mouse");
        setup.SetAttribute("CapturedWindowShown", isCapturedWindowShown ? "true" : "false");
        setup.SetAttribute("MoveHistoryWindowShown", isMoveHistoryWindowShown ? "true" : "false");
        try {
            doc.Save(fileName);
        } catch(Exception e) {
            Debug.Log(e);
        }
    }


    /// <summary>
    /// Returns false when the file cannot be loaded or has no Setup root, and true after applying
    /// all settings. GetAttribute returns an empty string for a missing attribute, which selects
    /// that attribute's default. String comparisons are case-sensitive, so "True" reads as false,
    /// and a non-numeric id makes int.Parse throw out of this method.
    /// </summary>
    public bool LoadOptions(string fileName) {

        var doc = new XmlDocument();
        // With no resolver, external resources the file refers to are not fetched.
        doc.XmlResolver = null;

        try {
            doc.Load(fileName);
        } catch {
            return false;
        }

        // Matches only a root element named Setup; any other root gives null.
        var setup = ((XmlElement)doc.SelectSingleNode("/Setup"));
        if(setup == null) {
            return false;
        }

        if(setup.GetAttribute("Jump") != string.Empty) {
            Manager.SetJump(setup.GetAttribute("Jump") == "true");
        } else {
            Manager.SetJump(true);
        }

        if(setup.GetAttribute("ShowCapturedPieces") != string.Empty) {
            Manager.SetShowCaptured(setup.GetAttribute("ShowCapturedPieces") == "true");
        } else {
            Manager.SetShowCaptured(true);
        }
        if(setup.GetAttribute("Camera") != string.Empty) {
            Manager.SetActiveCameraId(int.Parse(setup.GetAttribute("Camera")));
        } else {
            Manager.SetActiveCameraId(1);
        }
        if(setup.GetAttribute("CamAutoRotation") != string.Empty) {
            Manager.SetCamAutoRotation(setup.GetAttribute("CamAutoRotation") == "true");
        } else {
            Manager.SetCamAutoRotation(true);
        }
        if(setup.GetAttribute("CamRotationMode") != string.Empty) {
            // Any value other than "Rotate", including "Flip", selects flip mode.
            Manager.SetCamRotationMode(setup.GetAttribute("CamRotationMode") == "Rotate");
        } else {
            Manager.SetCamRotationMode(true);
        }
        if(setup.GetAttribute("Environment") != string.Empty) {
            Manager.SetEnvId(int.Parse(setup.GetAttribute("Environment")));
        } else {
            Manager.SetEnvId(0);
        }
        if(setup.GetAttribute("Board") != string.Empty) {
            Manager.SetBoardId(int.Parse(setup.GetAttribute("Board")));
        } else {
            // Board defaults to 2, while the other ids default to 0 apart from Camera's 1.
            Manager.SetBoardId(2);
        }
        if(setup.GetAttribute("Squares") != string.Empty) {
            Manager.SetSquaresId(int.Parse(setup.GetAttribute("Squares")));
        } else {
            Manager.SetSquaresId(0);
        }
        if(setup.GetAttribute("Pieces") != string.Empty) {
            Manager.SetPiecesId(int.Parse(setup.GetAttribute("Pieces")));
        } else {
            Manager.SetPiecesId(0);
        }
        if(setup.GetAttribute("LastPieces") != string.Empty) {
            // LastPieces is stored in the field directly instead of going through Manager.
            lastPiecesId = int.Parse(setup.GetAttribute("LastPieces"));
        } else {
            lastPiecesId = 0;
        }
        if(setup.GetAttribute("WhitePlayer") != string.Empty) {
            Manager.SetPlayerWhiteAsHuman(setup.GetAttribute("WhitePlayer") == "Human");
        } else {
            Manager.SetPlayerWhiteAsHuman(true);
        }
        if(setup.GetAttribute("BlackPlayer") != string.Empty) {
            Manager.SetPlayerBlackAsHuman(setup.GetAttribute("BlackPlayer") == "Human");
        } else {
            // Defaults match the field defaults: White human, Black computer.
            Manager.SetPlayerBlackAsHuman(false);
        }
        if(setup.GetAttribute("Engine") != string.Empty) {
            // The engine name is passed on exactly as written in the file.
            Manager.SetEngine(setup.GetAttribute("Engine"));
        } else {
            Manager.SetEngine("Mouse");
        }
        if(setup.GetAttribute("CapturedWindowShown") != string.Empty) {
            // CapturedWindowShown goes to SetShowCapturedPieces, separate from the
            // ShowCapturedPieces attribute, which goes to SetShowCaptured.
            Manager.SetShowCapturedPieces(setup.GetAttribute("CapturedWindowShown") == "true");
        } else {
            Manager.SetShowCapturedPieces(false);
        }
        if(setup.GetAttribute("MoveHistoryWindowShown") != string.Empty) {
            Manager.SetShowMoveHistory(setup.GetAttribute("MoveHistoryWindowShown") == "true");
        } else {
            Manager.SetShowMoveHistory(true);
        }

        return true;
    }

}
