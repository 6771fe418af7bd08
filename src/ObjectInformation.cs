/*
 * Keeps an object's standard placement (parent, position, rotation and scale) beside a copy of the
 * values captured at Start, so callers can change the standard and later restore the original.
 * reset() only flags the object and moves it aside. Update then applies the standard values when
 * placement is allowed: at once in SmartphoneOnly mode or under a PositionMarker parent, otherwise
 * only once the base parent's image target reports TRACKED. A temporary uniform scale set by
 * applyTemporaryScale is undone in that same pass. Changing or restoring the parent also sets the
 * disected flag that callers read.
 */
using UnityEngine;
using Vuforia;

public class ObjectInformation : MonoBehaviour
{
    /// <summary>
    /// Standard parent; ObjectTouched.resetObject reparents to it, but this class never assigns
    /// transform.parent itself.
    /// </summary>
    private GameObject parent;
    private GameObject restoreParent;

    private Quaternion standardRotation;
    private Quaternion restoreRotation;

    private Vector3 position;
    private Vector3 restorePosition;

    private Vector3 scaleTarget;
    private Vector3 restoreScale;

    /// <summary>
    /// Only set from outside through setIsScaledUp; nothing here reads it.
    /// </summary>
    private bool scaledUp;

    /// <summary>
    /// Set by reset() and cleared by Update once the standard values are applied; while it stays
    /// true, Update tries again every frame.
    /// </summary>
    private bool hasToBeReset;

    /// <summary>
    /// True after changeStandardParent and false after restoreStandardParent; clickedBackButton
    /// reads it to decide whether the object still needs a board spot.
    /// </summary>
    private bool disected;

    /// <summary>
    /// Set by applyTemporaryScale so that the next reset pass divides the scale by tempScale once.
    /// </summary>
    private bool resetScale;
    private float tempScale;

    // Start is called before the first frame update
    void Start()
    {

        // UI objects store their world position and others their local position; Update applies
        // each in the same way when resetting.
        if (gameObject.GetComponent<RectTransform>() != null)
        {
            position = gameObject.GetComponent<RectTransform>().position;
        }
        else
        {
            position = transform.localPosition;
        }
            

        // The object needs a parent at Start, and both the standard parent and the base parent
        // begin as that parent.
        parent = transform.parent.gameObject;
        restoreParent = transform.parent.gameObject;

        standardRotation = transform.localRotation;

        restoreRotation = standardRotation;

        scaleTarget = transform.localScale;
        restoreScale = transform.localScale;

        restorePosition = position;
    }

    public bool isDisected()
    {
        return disected;
    }

    public void changeStandardValues(GameObject newParent, Vector3 position)
    {
        changeStandardParent(newParent);
        changeStandardPosition(position);

    }

    public void changeStandardValues(GameObject newParent, Vector3 position, Quaternion rotation, Vector3 scale)
    {

        changeStandardParent(newParent);
        changeStandardPosition(position);
        changeStandardRotation(rotation);
        changeStandardScale(scale);
    }

    public void restoreStandardValues()
    {
        restoreStandardParent();
        restoreStandardPosition();
        restoreStandardRotation();
        restoreStandardScale();
    }


    //Parent
    public GameObject getStandardParent()
    {
        return parent;
    }

    public GameObject getBaseParent()
    {
        return restoreParent;
    }

    public void changeStandardParent(GameObject go)
    {
        parent = go;
        disected = true;
    }
    public void restoreStandardParent()
    {
        parent = restoreParent;
        disected = false;
    }

    //Rotation
    public Quaternion getStandardRotation()
    {
        return standardRotation;
    }


    public bool isScaledUp()
    {
        return scaledUp;
    }
    public void setIsScaledUp(bool b)
    {
        scaledUp = b;
    }



    public Vector3 getStandardPosition()
    {
        return position;
    }
    public void changeStandardPosition(Vector3 newPosition)
    {
        // The z value is always replaced with -10, whatever was passed: (3, 4, 7) becomes (3, 4,
        // -10).
        position = new Vector3(newPosition.x, newPosition.y, -10f);
    }
    public void restoreStandardPosition()
    {
        position = restorePosition;
    }

    public void changeStandardScale(Vector3 newScale)
    {
        scaleTarget = newScale;

    }
    public void restoreStandardScale()
    {
        scaleTarget = restoreScale;
    }

    public void changeStandardRotation(Quaternion newRotation)
    {
        standardRotation = newRotation;
    }

    public void restoreStandardRotation()
    {
        standardRotation = restoreRotation;
    }

    public Vector3 getStandardScale()
    {
        return scaleTarget;
    }



    public bool isInStandardPosition(Vector3 currentPosition)
    {
        // Vector3.Equals compares components exactly, unlike ==, so any float drift makes this
        // false.
        return position.Equals(currentPosition);
    }

    public void reset()
    {
        hasToBeReset = true;
        // Parks the object at a far local offset until Update places it back at the standard
        // values.
        transform.localPosition = new Vector3(1000f, 1000f, 1000f);
    }


    public void applyTemporaryScale(float tempScale) {
        transform.localScale = new Vector3(tempScale, tempScale,tempScale);

        this.tempScale = tempScale;
        resetScale = true;

    }




    // Update is called once per frame
    void Update()
    {
        if (hasToBeReset)
        {

            if (resetScale)
            {
                Debug.Log("Resetting Scale");

                // Divides out the temporary factor: a scale of 0.015 times 1/0.015 gives about 1.
                // The branches below then overwrite the scale with scaleTarget whenever they run.
                transform.localScale = transform.localScale * (1/tempScale);
                resetScale = false;


                
            }

            // Placement happens at once when there is no image tracking or the standard parent is
            // a PositionMarker. Otherwise it waits for the base parent's ImageTargetBehaviour to
            // report TRACKED, and hasToBeReset stays set until then.
            if(GameManager.featureLevel == FeatureLevel.SmartphoneOnly || parent.tag == "PositionMarker")
            {
                Debug.Log("Variant 1");
                if (gameObject.GetComponent<RectTransform>() != null)
                {
                    gameObject.GetComponent<RectTransform>().SetPositionAndRotation(position, new Quaternion(0f, 0f, 0f, 0f));
                }
                else
                {
                    transform.localPosition = position;
                }

                Debug.Log("Executing");
                transform.localRotation = standardRotation;
                transform.localScale = scaleTarget;

                hasToBeReset = false;
            }
            else if (restoreParent.gameObject.GetComponent<ImageTargetBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED)
            {
                Debug.Log("Variant 2");

                if (gameObject.GetComponent<RectTransform>() != null)
                {
                    gameObject.GetComponent<RectTransform>().SetPositionAndRotation(position, new Quaternion(0f, 0f, 0f, 0f));
                }
                else
                {
                    transform.localPosition = position;
                }

                transform.localRotation = standardRotation;
                transform.localScale = scaleTarget;




                hasToBeReset = false;
            }

        }
    }
}
