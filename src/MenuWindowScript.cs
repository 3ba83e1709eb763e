/*
 * Base behaviour for animated IMGUI windows laid out in a fixed design space. Start gives each
 * instance its own window id, computes a scale from the real screen size over the design size
 * (aspect), and resolves the target position from globalAligment. Update moves currentPosition and
 * currentSize toward position and size each frame, and OnGUI draws a GUI.Window at the current
 * values under that scale. Transform sets new targets and restarts the motion. Aspect must be
 * assigned before Start runs, because both SetPosition and the scale read it.
 */
using UnityEngine;
using System;

public class MenuWindowScript : MonoBehaviour
{

    public enum Aligments { none, center_center, center_up, center_down, left_center, left_up, left_down, right_center, right_up, right_down, center_x, center_y, left, right, up, down };


    public AudioSource Audio {
        get;
        set;
    }

    /// <summary>
    /// Counter shared by every window, so each instance gets a distinct GUI.Window id; NewId
    /// increments before returning, so the first id handed out is 1.
    /// </summary>
    private static int id = 0;

    public static int NewId() {
        return id = id + 1;
    }

    public string caption;
    public Aligments globalAligment;
    public Vector2 size = Vector2.zero;
    public Vector2 position = Vector2.zero;

    public GUISkin skin;

    protected int index;

    /// <summary>
    /// Design-space resolution; position, size and every rect drawn in WindowFunction are in these
    /// units, and scale maps them to screen pixels.
    /// </summary>
    protected Vector2 aspect = Vector2.zero;
    protected Vector3 scale = Vector3.zero;
    protected Vector2 currentSize = Vector2.zero;
    protected Vector2 currentPosition = Vector2.zero;
    protected float speed = 20f;
    protected float startTime;

    public bool show;

    public MenuManagerScript Manager {
        get;
        set;
    }

    public Vector2 Aspect {
        set {
            aspect = value;
        }
    }

    protected virtual void Start() {
        SetPosition();
        index = NewId();
        // Screen.width is an int and aspect.x a float, so this is float division: a 1920x1080
        // screen with aspect 960x540 gives scale (2, 2), and a window at (100, 50) draws at pixel
        // (200, 100).
        scale.x = Screen.width / aspect.x;
        scale.y = Screen.height / aspect.y;
        scale.z = 1f;
        // Reference time for the motion in Update; Transform resets it.
        startTime = Time.time;
    }

    /// <summary>
    /// Each of the four components moves on its own by (Time.time - startTime) * speed per frame,
    /// so the step grows the longer the motion runs: with speed 20, a frame half a second after
    /// startTime moves 10 units. Overshoot is clamped to the target, which makes the inequality
    /// false and stops that component.
    /// </summary>
    protected virtual void Update() {
        if(currentPosition.x != position.x) {
            if(currentPosition.x  < position.x) { 
                currentPosition.x += (Time.time - startTime) * speed;
                if(currentPosition.x  >= position.x) {
                    currentPosition.x  = position.x;
                }
             } else {
                currentPosition.x -= (Time.time - startTime) * speed;
                if(currentPosition.x  <= position.x) {
                    currentPosition.x  = position.x;
                }
            }
        }

        if(currentPosition.y != position.y) {
            if(currentPosition.y  < position.y) { 
                currentPosition.y += (Time.time - startTime) * speed;
                if(currentPosition.y  >= position.y) {
                    currentPosition.y  = position.y;
                }
             } else {
                currentPosition.y -= (Time.time - startTime) * speed;
                if(currentPosition.y  <= position.y) {
                    currentPosition.y  = position.y;
                }
            }
        }

        if(currentSize.x != size.x) {
            if(currentSize.x  < size.x) { 
                currentSize.x += (Time.time - startTime) * speed;
                if(currentSize.x  >= size.x) {
                    currentSize.x  = size.x;
                }
             } else {
                currentSize.x -= (Time.time - startTime) * speed;
                if(currentSize.x  <= size.x) {
                    currentSize.x  = size.x;
                }
            }
        }

        if(currentSize.y != size.y) {
            if(currentSize.y  < size.y) { 
                currentSize.y += (Time.time - startTime) * speed;
                if(currentSize.y  >= size.y) {
                    currentSize.y  = size.y;
                }
             } else {
                currentSize.y -= (Time.time - startTime) * speed;
                if(currentSize.y  <= size.y) {
                    currentSize.y  = size.y;
                }
            }
        }

    }


    protected void OnGUI() {
        // Applying scale through the matrix lets the window rect and its contents use design-space
        // units.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        // GUI.Window tells windows apart by id, which is why index comes from NewId;
        // WindowFunction is called to draw the window's contents.
        GUI.Window(index, new Rect(currentPosition.x, currentPosition.y, currentSize.x, currentSize.y), WindowFunction, caption, skin.window);
    }

    /// <summary>
    /// Subclasses override this to draw contents; rects in it are relative to the window.
    /// </summary>
    protected virtual void WindowFunction(int windowID) {
    }


    /// <summary>
    /// Jumps the drawn position at once; Update then moves it from there toward position.
    /// </summary>
    public void SetCurrentPosition(Vector2 pos)
    {
        currentPosition = pos;
    }

    /// <summary>
    /// Computes the target from globalAligment, aspect and size, e.g. center_center with aspect
    /// 800x600 and size 400x200 gives (200, 200). Single-axis cases such as left or center_x set
    /// one axis and leave the other as it was, and none changes nothing.
    /// </summary>
    public void SetPosition() { 
        switch(globalAligment) {
            case Aligments.left_up:
                position.x = 0;
                position.y = 0;
            break;
            case Aligments.left_center:
                position.x = 0;
                position.y = (aspect.y-size.y)/2;
            break;
            case Aligments.left_down:
                position.x = 0;
                position.y = aspect.y-size.y;
            break;
            case Aligments.center_up:
                position.x = (aspect.x-size.x)/2;
                position.y = 0;
            break;
            case Aligments.center_center:
                position.x = (aspect.x-size.x)/2;
                position.y = (aspect.y-size.y)/2;
            break;
            case Aligments.center_down:
                position.x = (aspect.x-size.x)/2;
                position.y = aspect.y-size.y;
            break;
            case Aligments.right_up:
                position.x = aspect.x-size.x;
                position.y = 0;
            break;
            case Aligments.right_center:
                position.x = aspect.x-size.x;
                position.y = (aspect.y-size.y)/2;
            break;
            case Aligments.right_down:
                position.x = aspect.x-size.x;
                position.y = aspect.y-size.y;
            break;
            case Aligments.left:
                position.x = 0;
                position.y = position.y;
            break;
            case Aligments.right:
                position.x = aspect.x-size.x;
                position.y = position.y;
            break;
            case Aligments.up:
                position.x = position.x;
                position.y = 0;
            break;
            case Aligments.down:
                position.x = position.x;
                position.y = aspect.y-size.y;
            break;
            case Aligments.center_y:
                position.y = (aspect.y-size.y)/2;
            break;
            case Aligments.center_x:
                position.x = (aspect.x-size.x)/2;
            break;
            
        }
    }

    /// <summary>
    /// A zero size means "keep the current size", so this overload changes only the target
    /// position.
    /// </summary>
    public void Transform(Vector2 newPosition) {
        Transform(newPosition, Vector2.zero);
    }

    public void Transform(Vector2 newPosition, Vector2 newSize) {
        position = newPosition;
        if(newSize != Vector2.zero) {
            size = newSize;
        }
        // Restarting the clock resets the step to zero, so every new motion starts slowly and
        // speeds up.
        startTime = Time.time;
    }


    public string Caption {
        get {
            return caption;
        }
        set {
            caption = value;
        }
    }

}
