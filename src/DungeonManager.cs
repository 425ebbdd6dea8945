/*
 * Builds a grid maze by random growth from a start cell, places props on it, and spawns tile and
 * prop prefabs. GenerateFloor first fills Cells with walls. It then carves passages by picking
 * from the Walls frontier that AddPath keeps, and fills Objects with an end marker, decorations
 * and question poles. Earlier instances are destroyed by tag before new ones spawn. EndPos lets
 * Restart begin the next floor where the last one ended.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DungeonManager : MonoBehaviour
{
    //floor
    public Transform[] Tiles;
    /// <summary>
    /// Tile Type values index Tiles, so Tiles[0] must be the floor prefab and Tiles[1] the wall
    /// prefab.
    /// </summary>
    private static int FLOOR = 0;
    private static int WALL = 1;

    //other
    public Transform[] Props;
    /// <summary>
    /// These Type values index Props, so Props needs at least five entries ordered end, books,
    /// vase, vertical question, horizontal question.
    /// </summary>
    private static int BOOKS = 1;
    private static int VASE = 2;
    private static int END = 0;
    private static int QUESTION_VERTICAL = 3;
    private static int QUESTION_HORIZONTAL = 4;
    
    //generator stuff
    public int DungeonFloorWidth;
    public int DungeonFloorHeight;
    public int TileSize;
    
    public PlayerContainer player;
    
    public Tile[,] Cells;
    
    public List<Tile> Objects;


    /// <summary>
    /// Nodes holds carved cells in carving order. Walls holds wall cells next to them, and a cell
    /// may appear more than once. Paths holds the walls knocked through to join two nodes.
    /// </summary>
    public List<Tile> Nodes;
    public List<Tile> Walls;
    public List<Tile> Paths;

    public Vector2 EndPos;

    public class Tile {
        public const int VERTICAL = 1;
        public const int HORIZONTAL = 2;

        public int Type;
        public int X;
        public int Y;

        public int ORIENTATION;

        public Tile(int x, int y, int type){ 
            X = x;
            Y = y;
            Type = type;
        }
        public Tile(){}

        public string ToString() {
            return "["+X+","+Y+"]";
        }
    }

    void Start()
    {
        EndPos = new Vector2();
    }

    public void Restart()
    {
        GenerateFloor((int)EndPos.x, (int)EndPos.y);
    }

    public void GenerateFloor(int startX, int startY) {
        Cells = new Tile[DungeonFloorWidth, DungeonFloorHeight];
        Nodes = new List<Tile>();
        Walls = new List<Tile>();
        Paths = new List<Tile>();
        Objects = new List<Tile>();
        

        for(int col = 0; col < DungeonFloorWidth; col++) {
            for(int row = 0; row < DungeonFloorHeight; row++) {
                Cells[col, row] = new Tile(col, row, WALL);
            }
        }

        Cells[startX, startY].Type = FLOOR;
        AddPath(Cells[startX, startY]);
        // Grid cell (x, y) maps to world X = x*TileSize and Z = y*TileSize, the same mapping used
        // for tiles and props.
        player.transform.position = new Vector3(startX*TileSize, 0, startY*TileSize);

        while(Walls.Count > 0) {
            Tile pick = Walls[Random.Range(0, Walls.Count)];
            // Neighbours are stored left, up, right, down, so index (i+2)%4 is always the cell on
            // the opposite side of pick.
            Tile[] neighbours = new Tile[4];
            neighbours[0] = GetTile(pick.X - 1, pick.Y);
            neighbours[2] = GetTile(pick.X + 1, pick.Y);
            neighbours[1] = GetTile(pick.X, pick.Y + 1);
            neighbours[3] = GetTile(pick.X, pick.Y - 1);

            for(int i = 0; i < 4; i++) {
                    
                Tile opposite = neighbours[(i+2)%4];

                // A wall is carved only when one side is a node and the far side is still wall.
                // The wall becomes a Path, and the far cell becomes a new node whose walls join
                // the frontier. If the far side is already floor, the wall is just dropped and
                // stays solid.
                if(Nodes.Contains(neighbours[i]) && opposite != null) {
                    if(neighbours[(i+2)%4].Type == WALL) {
                        pick.Type = FLOOR;
                        neighbours[(i+2)%4].Type = FLOOR;
                        Walls.Remove(pick);

                        Paths.Add(pick);
                        // A wall entered from the left or right joins cells along x and is marked
                        // horizontal, otherwise vertical. This later picks the question pole
                        // prefab.
                        if(i == 0 || i == 2)
                            pick.ORIENTATION = Tile.HORIZONTAL;
                        else
                            pick.ORIENTATION = Tile.VERTICAL;

                        AddPath(neighbours[(i+2)%4]);

                        break;
                    } else {
                        Walls.Remove(pick);
                    }
                }
            }
        }

        // Nodes[0] is the start cell, so starting the range at 1 puts the end on another node.
        // Restart uses this end as the next start.
        Tile t = Nodes[Random.Range(1, Nodes.Count)];
        EndPos.x = t.X;
        EndPos.y = t.Y;
        Objects.Add(new Tile((int)EndPos.x, (int)EndPos.y, END));

        //Add deco objects
        foreach(Tile node in Nodes) {
            if(node.X == EndPos.x && node.Y == EndPos.y)
                continue;

            // Each node other than the end gets a prop with 50% chance, split evenly, so roughly
            // 25% vase and 25% books.
            if(Random.Range(0, 100) < 50) {
                if(Random.Range(0, 100) < 50) 
                    Objects.Add(new Tile(node.X, node.Y, VASE));
                else
                    Objects.Add(new Tile(node.X, node.Y, BOOKS));
            }
        }

        //Add question poles
        foreach(Tile path in Paths) {
            // Every path got an orientation when carved, so each path gets exactly one question
            // pole.
            if(path.ORIENTATION == Tile.HORIZONTAL)
                Objects.Add(new Tile(path.X, path.Y, QUESTION_HORIZONTAL));
            else if(path.ORIENTATION == Tile.VERTICAL)
                Objects.Add(new Tile(path.X, path.Y, QUESTION_VERTICAL));
        }

        ClearDungeon();
        InstantiateFloor();
        InstantiateObjects();
    }

    private void PrintArray(List<Tile> list) {
        string s = string.Empty;
        foreach(Tile t in list) {
            s += "["+t.X+","+t.Y+"]";
        }
    }

    private void AddPath(Tile t) {
        Nodes.Add(t);

        Tile left = GetTile(t.X - 1, t.Y);
        Tile right = GetTile(t.X + 1, t.Y);
        Tile up = GetTile(t.X, t.Y + 1);
        Tile down = GetTile(t.X, t.Y - 1);

        if(right != null && right.Type == WALL)
            Walls.Add(right);
        if(left != null && left.Type == WALL)
            Walls.Add(left);
        if(up != null && up.Type == WALL)
            Walls.Add(up);
        if(down != null && down.Type == WALL)
            Walls.Add(down);
    }
    
    private Tile GetTile(int x, int y) {
        // Border cells return null, so the outer ring is never queued or carved and stays wall.
        if(x < 1 || x >= DungeonFloorWidth-1 || y < 1 || y >= DungeonFloorHeight-1)
            return null;
        
        return Cells[x, y];
    }

    public void ClearDungeon() {
        // Only objects with these three tags are removed, so spawned prefabs need one of them to
        // be cleared on the next floor.
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Obstacle");

        foreach(GameObject go in gameObjects)
        {
            Destroy(go);
        }
        
        GameObject[] finishObjects = GameObject.FindGameObjectsWithTag("Finish");

        foreach(GameObject go in finishObjects)
        {
            Destroy(go);
        }
        
        GameObject[] propObjects = GameObject.FindGameObjectsWithTag("Prop");

        foreach(GameObject go in propObjects)
        {
            Destroy(go);
        }
    }

    private void InstantiateFloor() {
        for(int col = 0; col < DungeonFloorWidth; col++) {
            for(int row = 0; row < DungeonFloorHeight; row++) {
                int type = Cells[col, row].Type;
                Transform t = (Transform)Transform.Instantiate(Tiles[type]);
                t.transform.position = new Vector3(col*TileSize, -.2f, row*TileSize);
            }
        }
    }
    
    private void InstantiateObjects() {
        foreach(Tile tile in Objects)
        {
            Transform t = (Transform)Transform.Instantiate(Props[tile.Type]);
            t.transform.position = new Vector3(tile.X * TileSize, -.2f, tile.Y*TileSize);
        }
    }

	void Update () {

	}

 
}
