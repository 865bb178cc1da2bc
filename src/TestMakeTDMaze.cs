/*
 * Runs a SolraroTD maze search and shows it as cubes. stepBystepSearch builds an mWidth by mLength
 * by mHeight Maze, starts it from startPosition toward endPositions and calls NextSearch until the
 * search reports its end. It keeps each reported cell list in stacks. The whole loop runs before
 * the single yield, so the search finishes in the frame that starts it. Update then draws the
 * cubes, and pressing A destroys them and reruns the search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolraroTD;

public class TestMakeTDMaze : MonoBehaviour
{
    private Maze maze;

    private List<Cell> cells;

    public float width;

    public Cell stepCell;



    public int startX;
    public int startY;
    public int startZ;

    public int endX;
    public int endY;
    public int endZ;

    public ExpectPosition startPosition;
    public List<ExpectPosition> endPositions;

    Dictionary<Vector3, GameObject> targets;

    public int mWidth;
    public int mHeight;
    public int mLength;

    /// <summary>
    /// Holds one list of cells for each step that reported a stack change; Update reads it every
    /// frame.
    /// </summary>
    List<List<Cell>> stacks;

    public Material Material;

    void DrawCube(Vector3 position)
    {
        // Created lazily because pressing A sets targets to null.
        if (targets == null)
        {
            targets = new Dictionary<Vector3, GameObject>();
        }
        // Keyed by world position, so a cell reported in several stacks gets only one cube. With
        // width 1.5, cell (2, 0, 3) sits at (3, 0, 4.5).
        if (!targets.ContainsKey(position))
        {
            var target = GameObject.CreatePrimitive(PrimitiveType.Cube);
            target.transform.position = position;
            target.transform.localScale = new Vector3(width, width, width);
            target.GetComponent<Renderer>().material = Material;
            targets.Add(position, target);
        }
    }

    void Update()
    {
        // Nothing is drawn until a search has produced a maze and a cell list.
        if (maze == null || cells == null)
        {
            return;
        }


        if (stacks != null)
        {
            foreach (var p in stacks)
            {
                for (int i = 0; i < p.Count; i++)
                {
                    DrawCube(new Vector3(p[i].x, p[i].y, p[i].z) * width);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            // Old cubes are destroyed and the dictionary is dropped, so the rerun's cubes are
            // created fresh; the coroutine refills stacks at once.
            stacks = null;
            if (targets != null)
            {
                foreach (var p in targets)
                {
                    Destroy(p.Value);
                }
            }
            targets = null;
            StartCoroutine(stepBystepSearch());
        }
    }

    void Start()
    {

        StartCoroutine(stepBystepSearch());
    }

    public IEnumerator stepBystepSearch()
    {
        stacks = new List<List<Cell>>();
        maze = new Maze(mWidth, mLength, mHeight);
        maze.BeginSearchMaze(startPosition, endPositions);

        while (true)
        {
            bool gotEnd = false;
            bool containChangeStack = false;
            List<Cell> stacksTemp = new List<Cell>();
            // Each call advances the search one step; stacksTemp is kept only when
            // containChangeStack comes back true.
            cells = maze.NextSearch(ref gotEnd, out stepCell, ref containChangeStack, ref stacksTemp);
            if (containChangeStack)
            {
                stacks.Add(stacksTemp);
            }
            if (gotEnd)
            {
                break;
            }
        }
        yield return 0;
    }

}
