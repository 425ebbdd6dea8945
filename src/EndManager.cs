/*
 * Scrolls looping stacks of end-screen wall and ladder pieces. Start spawns each pool spaced by
 * piece height and hides it. Update moves every piece along its local z, and wraps it back by the
 * full stack length once it passes the top. It shows both pools only while Main's active state is
 * End.
 */
using UnityEngine;

public class EndManager : MonoBehaviour
{
    public Main main;

    public Transform endWallPrefab;
    public Transform endLadderPrefab;
    public int endWallPrefabCount;
    public int endLadderPrefabCount;
    public float endWallHeight;
    public float endLadderHeight;
    public float endWallSpeed;
    public float endLadderSpeed;
    public float endWallUpOffset;
    public float endLadderUpOffset;

    public Transform[] endWall;
    public Transform[] endLadder;

    void Start()
    {
        endWall = new Transform[endWallPrefabCount];
        for(int i = 0; i < endWall.Length; i++)
        {
            endWall[i] = (Transform)Transform.Instantiate(endWallPrefab);
            // Piece i starts at z = height*i - offset, and walls also drop 3 units. Example: 4
            // pieces of height 2 with offset 1 start at -1, 1, 3 and 5.
            endWall[i].Translate(0, -3, (endWallHeight) * i - endWallUpOffset);

            endWall[i].gameObject.SetActive(false);
        }

        endLadder = new Transform[endLadderPrefabCount];
        for(int i = 0; i < endLadder.Length; i++)
        {
            endLadder[i] = (Transform)Transform.Instantiate(endLadderPrefab);
            endLadder[i].Translate(0, 0, endLadderHeight * i - endLadderUpOffset);

            endLadder[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        for(int i =0; i < endWall.Length; i++)
        {
            endWall[i].Translate(0, 0, endWallSpeed * Time.deltaTime);
            Vector3 pos = endWall[i].transform.position;
            // The wrap test reads world y while movement is along local z, so it relies on the
            // prefab's orientation turning z upward. With the example above, a piece passing y 7
            // moves back 8, closing the loop without a gap.
            if(pos.y > endWallHeight * endWallPrefabCount - endWallUpOffset)
            {
                endWall[i].Translate(0, 0, -endWallHeight * endWallPrefabCount);
            }
        }

        for(int i =0; i < endLadder.Length; i++)
        {
            endLadder[i].Translate(0, 0, endLadderSpeed * Time.deltaTime);
            if(endLadder[i].transform.position.y > endLadderHeight * endLadderPrefabCount - endLadderUpOffset)
            {
                endLadder[i].Translate(0, 0, -endLadderHeight * endLadderPrefabCount);
            }
        }

        // Scrolling continues while the pieces are hidden; only their visibility follows the
        // state.
        if(main.ActiveState == main.End)
        {
            for(int i = 0; i < endWall.Length; i++)
            {
                endWall[i].gameObject.SetActive(true);
            }

            for(int i = 0; i < endLadder.Length; i++)
            {
                endLadder[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for(int i = 0; i < endWall.Length; i++)
            {
                endWall[i].gameObject.SetActive(false);
            }

            for(int i = 0; i < endLadder.Length; i++)
            {
                endLadder[i].gameObject.SetActive(false);
            }
        }
    }
}
