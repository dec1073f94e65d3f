/*
 * Represents one coloured dot in the grid. It keeps its own column and row, which DestroyDot
 * passes to GridController, so SetDotPosition must keep them in step with the grid. It listens to
 * TouchModel for both touch-begin and touch-move events. Each event is hit-tested against a square
 * around the dot, and a hit reports the dot to LineController. SelectDot and UnselectDot swap
 * between the filled and empty sprite and scale the sprite. The eight dotConnections flags keep a
 * connected dot looking selected.
 */
using UnityEngine;

public class DotScript : MonoBehaviour 
{
    public DotColour dotColour { get; private set; }

    public int column;
    public int row;
    public BoxCollider boxCollider;

    public tk2dSprite dotSprite;
    /// <summary>
    /// Start replaces this with a new array of eight false entries, discarding any earlier
    /// assignment.
    /// </summary>
    public bool[] dotConnections;

    public Vector3 selectScaleAmount = new Vector3(1.1f, 1.1f, 1f);
    public float selectScaleTime = 0.2f;

    private float boxColliderSize;

    void Start () 
    {
        TouchModel.instance.touchBeginEvent += PlayerTouchHandler;
        TouchModel.instance.touchMoveEvent += PlayerHoldTouchHandler;

        // Half the collider's local x size is used for both axes, so the hit area is a square
        // centred on the transform.
        boxColliderSize = boxCollider.size.x * 0.5f;

        dotConnections = new bool[8];
    }

    void OnDestroy()
    {
        TouchModel.instance.touchBeginEvent -= PlayerTouchHandler;
        TouchModel.instance.touchMoveEvent -= PlayerHoldTouchHandler;
    }

    public void SetDotColour(DotColour dotColour)
    {
        this.dotColour = dotColour;

        // The sprite name is built from the enum member's name, so a sprite named "DotImage" +
        // name + "Empty" must exist in the collection.
        dotSprite.spriteId = dotSprite.GetSpriteIdByName ("DotImage" + dotColour.ToString () + "Empty");
    }

    public void SelectDot()
    {
        dotSprite.spriteId = dotSprite.GetSpriteIdByName ("DotImage" + dotColour.ToString ());

        GHTool.ScaleTo (dotSprite.gameObject, selectScaleAmount, selectScaleTime);
    }

    public void UnselectDot()
    {
        // While any connection flag is true, the dot keeps its filled sprite and enlarged scale.
        if (!IsConnected ())
        {
            dotSprite.spriteId = dotSprite.GetSpriteIdByName ("DotImage" + dotColour.ToString () + "Empty");
            
            GHTool.ScaleTo (dotSprite.gameObject, new Vector3 (1f, 1f, 1f), selectScaleTime);
        }
    }

    public bool IsConnected()
    {
        foreach (bool dotConnection in dotConnections)
        {
            if (dotConnection)
            {
                return true;
            }
        }
        return false;
    }

    public void SetDotPosition(int newColumn, int newRow)
    {
        column = newColumn;
        row = newRow;
    }

    public void DestroyDot()
    {
        // Removal goes through GridController by the stored column and row, not by reference.
        GridController.instance.RemoveDot(column, row);
    }

    private void PlayerTouchHandler(int touchIndex, Vector3 touchPosition)
    {
        // Example: a dot at x = 2 with half size 0.5 accepts touches strictly between 1.5 and 2.5,
        // and the edges do not count.
        float leftPos = (transform.position.x - boxColliderSize);
        float rightPos = (transform.position.x + boxColliderSize);

        float topPos = (transform.position.y + boxColliderSize);
        float botPos = (transform.position.y - boxColliderSize);

        // The touchPosition argument is not used. The position is read again from TouchModel using
        // touchIndex and the main camera.
        Vector3 processedTouchPosition = TouchModel.instance.GetWorldPosition (touchIndex, Camera.main);

        if ((processedTouchPosition.x > leftPos && processedTouchPosition.x < rightPos) &&
            (processedTouchPosition.y > botPos && processedTouchPosition.y < topPos))
        {
            LineController.instance.DotTouched(this);
        }
    }

    /// <summary>
    /// Uses the same hit test on every move event, so a drag calls DotTouched repeatedly while the
    /// finger stays over the dot.
    /// </summary>
    private void PlayerHoldTouchHandler(int touchIndex, Vector3 position)
    {
        float leftPos = (transform.position.x - boxColliderSize);
        float rightPos = (transform.position.x + boxColliderSize);

        float topPos = (transform.position.y + boxColliderSize);
        float botPos = (transform.position.y - boxColliderSize);

        Vector3 processedTouchPosition = TouchModel.instance.GetWorldPosition (touchIndex, Camera.main);
        
        if ((processedTouchPosition.x > leftPos && processedTouchPosition.x < rightPos) &&
            (processedTouchPosition.y > botPos && processedTouchPosition.y < topPos))
        {
            LineController.instance.DotTouched(this);
        }
    }
}
