/*
 * Spins one slot machine column. Awake builds eight cells, Start records their rest positions in
 * list order, and StartRotate lets Update move the cells along the chosen direction. Each time
 * they travel one cell height, the first cell moves to the end of the list and all cells snap back
 * to the rest positions, so the symbols step one slot. After rotateNumber groups of three steps,
 * the result values are shown and the column reports to SlotMachineManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_Column : MonoBehaviour {

    public GameObject cellPref;
    public List<Slot_Cell> childs = new List<Slot_Cell>();

    public enum MoveDirection {
        UP,
        DOWN,
    }

    public MoveDirection direction;
    public float speed = 5f;
    public int rotateNumber = 10;
    public float cellHeight = 130f;

    private int[] resultValues;
    private bool isRotate = false;
    private float deltaMove;
    private int countRotateNumber;
    private int countMoveNumber;

    private List<Vector3> fixedPositions = new List<Vector3>();

    void Awake()
    {
        Utils.cleanAllChilds(gameObject);
        // Replaces any existing children with eight fresh cells. UIGrid then lays them out, and
        // Start reads those positions.
        for (int i = 0; i < 8; i++)
        {
            GameObject item = Instantiate(cellPref);
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.name = i + "";
            item.SetActive(true);
        }

        GetComponent<UIGrid>().Reposition();
    }
	// Use this for initialization
	void Start () 
    {
        childs = new List<Slot_Cell>();
        // For a downward spin the list order and ids follow reverse child order. In both branches
        // fixedPositions[i] is the rest position of childs[i].
        if (direction == MoveDirection.DOWN)
        {
            for (var i = transform.childCount - 1; i >= 0; i--)
            {
                Slot_Cell item = transform.GetChild(i).GetComponentInChildren<Slot_Cell>(true);
                item.id = i + 1;
                childs.Add(item);
                fixedPositions.Add(item.cellPosition);
            }
        }
        else
        {
            
            for (int i = 0; i < transform.childCount; i++)
            {
                Slot_Cell item = transform.GetChild(i).GetComponentInChildren<Slot_Cell>(true);
                item.id = i + 1;
                childs.Add(item);
                fixedPositions.Add(item.cellPosition);
            }
        }

        Init();
	}
	
    Vector3 vectorDirection
    {
        get
        {
            if (direction == MoveDirection.DOWN)
                return Vector3.down;
            else return Vector3.up;
        }
    }

	// Update is called once per frame
	void Update () {
        if (isRotate)
        {
            // The local deltaMove is this frame's step, while this.deltaMove is the distance
            // covered since the last step.
            Vector3 deltaMove = speed * Time.deltaTime * vectorDirection;

            this.deltaMove += Mathf.Abs(deltaMove.y);

            // Once a full cell height is covered, the list rotates by one and every cell snaps to
            // the rest position of its new index, instead of moving further.
            if (this.deltaMove >= cellHeight)
            {
                Slot_Cell cell = childs[0];
                childs.RemoveAt(0);
                childs.Add(cell);

                ResetPos();
                countMoveNumber ++;

                this.deltaMove = 0;

                // Every three steps count as one rotation. With the default rotateNumber of 10,
                // cells 3 to 5 get random symbols on each rotation until step 27, when the result
                // values are written there. At step 30, ShowResult stops the column.
                if (countMoveNumber >= 3)
                {
                    countMoveNumber = 0;
                    countRotateNumber--;
                    if (countRotateNumber <= 0)
                    {
                        ShowResult();
                    }
                    else if (countRotateNumber == 1)
                    {
                        SetValueNext(true);
                    }
                    else {
                        SetValueNext(false);
                    }
                }

            }
            else
            {
                for (int i = 0; i < childs.Count; i++)
                {
                    childs[i].AddPosition(deltaMove);
                }
            }
        }
	}

    /// <summary>
    /// Begins a spin. results is kept for SetValueNext and ShowResult and needs at least three
    /// entries for the last refill.
    /// </summary>
    public void StartRotate(int[] results)
    {
        this.resultValues = results;
        isRotate = true;
        countRotateNumber = rotateNumber;
        deltaMove = 0;
        countMoveNumber = 0;
    }

    void ResetPos()
    {
        for (var i = 0; i < childs.Count; i++)
        {
            childs[i].SetPosition(fixedPositions[i]);
        }
    }

    void Init()
    {
        foreach (var child in childs)
        {
            var index = Utils.getRandom(0, SlotMachineController.numberItems);
            child.ShowVisual(index);
        }
    }

    void SetValueNext(bool end)
    {
        int index = 0;
        // Writes cells 3, 4 and 5, taking the first three results when end is true.
        for (int i = 3; i < 6; i ++)
        {
            int value = end ? resultValues[index] : Utils.getRandom(0, SlotMachineController.numberItems);
            childs[i].ShowVisual(value);
            index++;
        }
    }

    void OnFinishRotate()
    {
        isRotate = false;
        SlotMachineManager.instance.OnColumnSpinSuccess();
    }

    public void ShowResult()
    {
        // Without a prior StartRotate there is nothing to show, and the manager is not notified.
        if (resultValues == null) return; 
        // Snaps every cell to its rest position and writes results onto the first cells, as many
        // as results holds.
        for (var i = 0; i < childs.Count; i++)
        {
            childs[i].transform.localPosition = fixedPositions[i];
            if (i < resultValues.Length)
            {
                childs[i].ShowVisual(resultValues[i]);
            }
        }
        OnFinishRotate();
    }
}
