/*
 * Window that only draws a title label; it starts centered horizontally just above the top edge at
 * full size and slides in when its target changes.
 */
using System;
using UnityEngine;

public class OpponentsWindowScript : MenuWindowScript
{
    public string Title {
        get;
        set;
    }

    protected override void Start() {
        base.Start();
        speed = 40;
        currentSize = size;
        position = new Vector2((aspect.x - size.x) / 2, -size.y);
        currentPosition = position;
    }

    protected override void Update() {
        base.Update();
    }

    protected override void WindowFunction(int windowID) {
        // Draws while shown, and while hidden only until it reaches its target, so a hide still
        // animates out.
        if(show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y))) {
            GUI.Label(new Rect(0, 16, 583, 26), Title, skin.customStyles[4]);
        }
    }
}
