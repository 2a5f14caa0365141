/*
 * Runs the swing gesture in FixedUpdate once the Character is ready. A press on a
 * DragStartSparking collider starts a swing and the object follows the mouse; the first ray hit on
 * DragEndSparking during that press scores and triggers the hit reaction, and release puts
 * everything back. The chosen Equipment is saved in PlayerPrefs, and its visual is rebuilt as a
 * child whenever it changes.
 */
using UnityEngine;

public class Sparking : MonoBehaviour
{


    Equipment quip;
    GameObject sparkingGO;
    Vector3 startPos;
    Collider col;
    Character character;
   
    bool isLoadScene=true;
    Score score;
    bool isMove;
    float startTime;
    bool oneShot = true;
    float deltaTime=-1;

    public Equipment Quip
    {
        get
        {
              // Only the first read loads the saved value; Start's Hand assignment is therefore
              // replaced by the saved choice when LoadRes first reads Quip.
              if (isLoadScene)
              {
                  isLoadScene = false;
                  quip =    (Equipment) PlayerPrefs.GetInt("QUIP");
              }
            return quip;
        }

        set
        {
            quip = value;
            PlayerPrefs.SetInt("QUIP", (int)quip);
            LoadRes();
        }
    }

    void FixedUpdate()
    {
        if (!character.IsReadyForSparking())
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out hit)
                    && hit.collider.CompareTag("DragStartSparking"))
                {

                    character.OnScare();
                    isMove = true;
                    col.enabled = false;

                    startTime = Time.realtimeSinceStartup; 
                }

            }
            else if (isMove)
            {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                p.z = 0;
                transform.position = p;
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out hit)
                    && hit.collider.CompareTag("DragEndSparking") &&oneShot)
                {
                    deltaTime = Time.realtimeSinceStartup -startTime;
                    // Points grow with the equipment index and shrink with swing time: equipment
                    // value 1 in 0.5 s gives 150*2/0.5 = 600.
                    score.CurScore += (int)(150 * ((int)quip + 1) / deltaTime);
                  
                    character.OnHit(quip);

                    // oneShot blocks further scoring until the button is released.
                    oneShot = false;
                }

            }
            else
            {
                // A held button that did not start a swing keeps probing, so moving onto
                // DragStartSparking later still starts one.
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out hit)
                    && hit.collider.CompareTag("DragStartSparking"))
                {

                    character.OnScare();
                    isMove = true;
                    col.enabled = false;

                    startTime = Time.realtimeSinceStartup;
                }
            }


        }
        else
        {
            // This branch runs on every physics step with no press, so the reset and OnIdleHit
            // repeat while idle.
            col.enabled = true;
            transform.position = startPos;
            character.OnIdleHit();
            oneShot = true;
            isMove = false;
        }
        
    }

	// Use this for initialization
	void Start ()
	{
        quip = Equipment.Hand;
        LoadRes();
	    startPos = transform.position;
	    col = GetComponent<Collider>();
        character = FindObjectOfType<Character>();
        score = FindObjectOfType<Score>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void LoadRes()
    {
       
        if (sparkingGO != null)
        {
            Destroy(sparkingGO);
        }
        // Loads Sparking/Sparking plus the equipment name, for example Sparking/SparkingHand, as a
        // child that keeps its local placement.
        sparkingGO = Instantiate(Resources.Load("Sparking/Sparking"+Quip, typeof(GameObject)),transform,false) as GameObject;
        sparkingGO.SetActive(true);
    }
}
