/*
 * Keeps a border row endless by recycling equal sprite pieces. While the player moves right, the
 * leftmost piece jumps three widths right once it is off screen, and moving left does the mirror
 * image. Start records each piece's x so that Reset can restore the row.
 */
using UnityEngine;

public class ScrollBorder : MonoBehaviour
{
    public GameObject[] pieces;
    public PlayerScript player;

    int tickCount;
    float pieceWidthMeter;
    float[] startPositionsX;

    // Use this for initialization
    void Start() 
    {
        CalculatePieceLength();

        startPositionsX = new float[pieces.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            var piece = pieces[i];
            startPositionsX[i] = piece.transform.position.x;
        }

        tickCount = 0;
	}

    public void Reset()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            var piece = pieces[i];

            Vector3 position = piece.transform.position;
            position.x = startPositionsX[i];
            piece.transform.position = position;
        }

        tickCount = 0;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Recycling waits five frames after Start or Reset. isVisible stays false until a camera
        // has rendered the sprite, so checking at once could move pieces that are on screen.
        if(tickCount < 5)
        {
            tickCount++;
            return;
        }

        MovingDirection dir = player.GetMovingDirection();

        // At most one piece moves per frame, and None moves nothing.
        switch(dir)
        {
            case MovingDirection.Right:
                GameObject leftestEdge = GetLeftestPiece();
                SpriteRenderer sr = leftestEdge.GetComponent<SpriteRenderer>();
                if(sr.isVisible == false)
                {
                    // move 3 pieces
                    Vector3 position = leftestEdge.transform.position;
                    position.x += pieceWidthMeter * 3.0f;
                    leftestEdge.transform.position = position;
                }
                break;
            case MovingDirection.Left:
                GameObject rightestEdge = GetRightestPiece();
                SpriteRenderer sr2 = rightestEdge.GetComponent<SpriteRenderer>();
                if(sr2.isVisible == false)
                {
                    // move 3 pieces
                    Vector3 position = rightestEdge.transform.position;
                    position.x -= pieceWidthMeter * 3.0f;
                    rightestEdge.transform.position = position;
                }
                break;
        }
	}

    void CalculatePieceLength()
    {
        // calculate width of all pieces
        if (pieces != null && pieces.Length > 0)
        {
            GameObject go = pieces[0];
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            // Every piece is moved by the width of pieces[0], and the 0.025 taken off makes
            // neighbours overlap slightly. For example, extents.x of 5 gives 9.975, so a recycled
            // piece jumps 29.925.
            pieceWidthMeter = sr.bounds.extents.x * 2.0f - 0.025f;
        }
    }

    GameObject GetLeftestPiece()
    {
        // A piece is chosen only if its x is below 1,000,000; if none is, null is returned.
        float shortest = 1000000.0f;
        GameObject result = null;
        foreach (var piece in pieces)
        {
            float x = piece.transform.position.x;
            if (x < shortest)
            {
                shortest = x;
                result = piece;
            }
        }

        return result;
    }

    GameObject GetRightestPiece()
    {
        float highest = -1000000.0f;
        GameObject result = null;
        foreach (var piece in pieces)
        {
            float x = piece.transform.position.x;
            if (x > highest)
            {
                highest = x;
                result = piece;
            }
        }

        return result;
    }
}
