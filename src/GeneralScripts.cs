using UnityEngine;


public enum InteractionSystemStateEnum
{
    Normal,             //No system is currently being used
    Rotating,           //Currently rotating the object
    Dragging,          //Curretly dragging the object
    Inspecting,     //Currently zoomed into the object
    Zoomed,         //Zoomed into something for a puzzle
    InspectingDrag     //Currently zoomed in and dragging in insect
}

public enum InteractableTypeEnum { Default, CameraZoomToAble, Fixable}


public enum LevelEnum { Cusions, ThrowPillows, Tears, Cactus, Ham, Bomb }
