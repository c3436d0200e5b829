/*
 * Represents one slide element, which is a 3D text, an image or a slide object, and keeps a
 * serializable `elementData` record (`data`) in step with its transform. Most property setters
 * write a value to three places: the backing field, `data`, and usually the transform. Elements
 * are built either from saved data (`buildTextFromData`, `buildImageFromData`,
 * `buildSlideObjectFromData`) or, for text, from a typed string (`createSentenceProcess`). Text is
 * rebuilt as lines of `wordMesh` children, which are then laid out and bounded and given a
 * BoxCollider. `FixedUpdate` runs a flag-driven sequence: `startAnim` snaps the element to its
 * start pose, `anim` tweens it back with LeanTween, `editMode` bobs it, and `graphicTrigger` steps
 * through texture frames. Textures are loaded through `main.UI.previewFrameFromPath` and cached in
 * the current scenario's `textures` dictionary, keyed by path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using VTextEffect;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.UI;
using SimpleFileBrowser;

public class elementClass : MonoBehaviour {


	/// <summary>
	/// Backing field for `ID`; writing it directly skips the copy into `data.ID`.
	/// </summary>
	public int id;
	public int order;

	/// <summary>
	/// Backing field for `View`, whose setter compares against it and only reparents when the value
	/// differs.
	/// </summary>
	public int view;
	/// <summary>
	/// Cached local position, read back by `View` after reparenting and by the animation code as
	/// the pose to tween to.
	/// </summary>
	public Vector3 position;
	/// <summary>
	/// Holds local Euler angles read back from the transform after each `Rotate` call, not a sum of
	/// the requested rotations.
	/// </summary>
	public Vector3 rotation;
	public Vector3 scale;

	public int slide;
	public string type;
	public string name;

	public float scaleDisplay;



	private string font;
	private Color color1;
	private Color color2;
	private Color color3;

	public int delay;


	/// <summary>
	/// Only the member matching `Type` is populated by the build methods; the other two stay unset.
	/// </summary>
	public imageElement img;
	public slideObjectElement slideobjet;
	public TextElement text;

	/// <summary>
	/// For text this is the union of word bounds from `allBoundsCreate`; for images it is the
	/// prefab's renderer bounds. It sizes the collider and the graphic plane.
	/// </summary>
	public Bounds bounds;

	public GameObject handler;

	public string currentTool;

	/// <summary>
	/// Template materials; `createText` copies each one per word, so recolouring a word does not
	/// change the templates or other words.
	/// </summary>
	public Material material_face;
	public Material material_side;
	public Material material_frame;
    /// <summary>
    /// Material of the graphic plane; `FixedUpdate` swaps its `mainTexture` frame by frame.
    /// </summary>
    public Material Graphic;

	public mainClass main;




	private Rect r;
	private Rect r2;

	/// <summary>
	/// Baseline scale for `scaleObj`; that method multiplies this value by the mouse factor instead
	/// of compounding on the current scale.
	/// </summary>
	public Vector3 scaleInit;
	/// <summary>
	/// Mouse position captured in `OnMouseDown`; drag and scale deltas are measured from it.
	/// </summary>
	public Vector3 mouseInit;
	/// <summary>
	/// Local position at mouse down; `OnMouseDrag` adds the drag offset to it.
	/// </summary>
	public Vector3 posInit;

    private bool scaleUpFinished;
    private bool scaleUp;

	public elementData data;

	/// <summary>
	/// Collects word bounds while words are built; `allBoundsCreate` computes `bounds` from
	/// `wordList` rather than from this list.
	/// </summary>
	private List<Bounds> allBounds;

	public bool creation;

    /// <summary>
    /// Set to run the entry tweens once in the next `FixedUpdate`, which then clears it.
    /// </summary>
    public bool anim;
    /// <summary>
    /// While true, `animPreviewTimer` counts up, and after just over one second the element
    /// switches to `editMode`.
    /// </summary>
    public bool animPreview;
    public float animPreviewTimer;
    /// <summary>
    /// Set to snap the element to its animation start pose once in the next `FixedUpdate`.
    /// </summary>
    public bool startAnim;
    /// <summary>
    /// When true, `FixedUpdate` overwrites the local position every step with a bob on z, and
    /// clicks open the text editor instead of starting a drag.
    /// </summary>
    public bool editMode;

    /// <summary>
    /// These three drive the frame-by-frame graphic sequence: whether it runs, the time on the
    /// current frame and the current frame index.
    /// </summary>
    public bool graphicTrigger;
    public float timerGraphic;
    public int graphicImg;

    public Texture2D imgtest;

	// Use this for initialization
	void Awake () {



		// init variables
		data = new elementData();
		// `data` must exist before the `Position` and `Scale` assignments below, because their
		// setters write arrays into it.
		allBounds = new List<Bounds>();



		// init parameters

		Position = new Vector3(0f,0f,0f);
		// Assigns the field only; the transform keeps whatever rotation it already has.
		rotation = new Vector3(0,0,0);
		Scale = new Vector3(1f,1f,1f);

		// The scene must contain an active GameObject named "mainClass"; otherwise `Find` returns
		// null and `GetComponent` fails.
		main = GameObject.Find("mainClass").GetComponent<mainClass>();
       
       
	}
	
	// Update is called once per frame
	void Update () {


	

	}

    /// <summary>
    /// The flags are checked in a fixed order, so if `startAnim` and `anim` are both set in one
    /// step, the snap to the start pose happens first and the tweens then run from there. Inside
    /// FixedUpdate, Unity's `Time.deltaTime` returns the fixed timestep.
    /// </summary>
    void FixedUpdate()
    {
        if (animPreview == true)
        {
            animPreviewTimer += Time.deltaTime;
            if(animPreviewTimer > 1f)
            {
                animPreviewTimer = 0f;
                editMode = true;
                animPreview = false;
            }
        }
        // Places the element at its start pose with zero-duration tweens and hides it; the flag is
        // cleared so this runs only once per request.
        if (startAnim == true)
        {
            if (Type == "text")
            {
               animByWordStart();
            }
            if(Type == "image")
            {
                // The start offset is added to the saved `Position`; for example, animation 1 puts
                // an image 120 units toward negative x, and the later `anim` tween brings it back.
                LeanTween.moveLocal(gameObject, Position + decalImageOrObj(img.Animation), 0);
                LeanTween.scale(gameObject, scaleImageOrObj(img.Animation), 0f);
                rotImageOrObj(img.Animation);
            }
            if (Type == "slideobject")
            {
                LeanTween.moveLocal(gameObject, Position + decalImageOrObj(slideobjet.Animation), 0);
                LeanTween.scale(gameObject, scaleImageOrObj(slideobjet.Animation), 0f);
                rotImageOrObj(slideobjet.Animation);
            }
            main.UI.revealElement(this, false);
            startAnim = false;
        }
        if (anim)
        {
            if (Type == "text")
            {
                animByWord();
                // A text with a graphic sequence restarts it at frame 0 each time the entry
                // animation plays.
                if (text.graphic)
                {
                    timerGraphic = 0f;
                    graphicImg = 0;
                    graphicTrigger = true;
                }
            }
            if(Type == "image")
            {
                main.UI.revealElement(this, true);
                // Elements are staggered by their order; an image with Order 4 starts after 4/20 =
                // 0.2 s. Slide objects use Order/10 and last 0.8 s instead of 1 s.
                LeanTween.moveLocal(gameObject, Position, 1f).setDelay(Order / 20f).setEase(findEase(img.Animation));
                LeanTween.scale(gameObject, Scale, 1f).setDelay(Order / 20f).setEase(findEase(img.Animation));
                LeanTween.rotateLocal(gameObject, rotation, 1f).setDelay(Order / 20f).setEase(findEase(img.Animation));

            }
            if (Type == "slideobject")
            {
                main.UI.revealElement(this, true);
                LeanTween.moveLocal(gameObject, Position, 0.8f).setDelay(Order / 10f).setEase(findEase(slideobjet.Animation));
                LeanTween.scale(gameObject, Scale, 0.8f).setDelay(Order / 10f).setEase(findEase(slideobjet.Animation));
                LeanTween.rotateLocal(gameObject, rotation, 0.8f).setDelay(Order / 10f).setEase(findEase(slideobjet.Animation));
            }
            anim = false;
        }

        // x and y are forced to 0 and z swings by ±0.25 around 2 for text and around 1 for the
        // other types, so the saved `Position` is not shown while `editMode` is on.
        if(editMode)
        {
            if (Type == "text")
            {
                transform.localPosition = new Vector3(0f, 0f, Mathf.Cos(Time.time) / 4f + 2);
            }
            if (Type == "image")
            {
                transform.localPosition = new Vector3(0f, 0f, Mathf.Cos(Time.time) / 4f + 1f);
            }
            if (Type == "slideobject")
            {
                transform.localPosition = new Vector3(0f, 0f, Mathf.Cos(Time.time) / 4f + 1f);
            }
        }

        // Each frame is held until more than 0.05 s has built up; with a 0.02 s step that takes
        // three steps (0.06 s). The sequence stops once the index passes the last image.
        if (graphicTrigger)
        {
            if(graphicImg > text.graphicSource.images.Length - 1)
            {
                graphicTrigger = false;
            }
            else
            {
                timerGraphic += Time.deltaTime;
                Graphic.mainTexture = text.graphicSource.images[graphicImg];
                if(timerGraphic > 0.05f)
                {
                    timerGraphic = 0f;
                    graphicImg += 1;
                }
            }

        }
    }
    

    /// <summary>
    /// Puts every word at its offset start position and start scale so that `animByWord` can tween
    /// it back. `revealElement` is called once per word with the same arguments.
    /// </summary>
    public void animByWordStart()
    {
        for (int i = 0; i < text.wordList.Count; i++)
        {
            for (int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh word = text.wordList[i][j];
                main.UI.revealElement(this, false);
                LeanTween.moveLocal(word.gameObject, word.Position + decalText(word.Animation), 0f);
                LeanTween.scale(word.gameObject, scaleImageOrObj(word.Animation), 0f);
            }
        }
    }

    /// <summary>
    /// Maps a text animation code to a start offset. Codes 7–12 reuse the offsets of 1–6, and any
    /// other code (0, 13, 14) gives no offset.
    /// </summary>
    Vector3 decalText(int anim)
    {
        Vector3 rS = new Vector3(0, 0, 0);
        if (anim == 1 || anim == 7)
        {
            rS = new Vector3(0, 0f, -250f);
        }
        if (anim == 2 || anim == 8)
        {
            rS = new Vector3(-180f, 0, 0f);
        }
        if (anim == 3 || anim == 9)
        {
            rS = new Vector3(180f, 0, 0);
        }
        if (anim == 4 || anim == 10)
        {
            rS = new Vector3(0f, 250f, 0f);
        }
        if (anim == 5 || anim == 11)
        {
            rS = new Vector3(0f, -250f, 0f);
        }
        if (anim == 6 || anim == 12)
        {
            rS = new Vector3(0f, 0f, 180f);
        }
        return rS;
    }

    /// <summary>
    /// Maps an image or slide object animation code to a start offset. Codes 6–10 reuse the offsets
    /// of 1–5; `findEase` gives 6–10 the elastic ease, so they are elastic variants of 1–5. Other
    /// codes give no offset.
    /// </summary>
    Vector3 decalImageOrObj(int anim)
    {
        Vector3 rS = new Vector3(0, 0, 0);
        if (anim == 1 || anim == 6)
        {
            rS = new Vector3(-120f, 0, 0f);
        }
        if (anim == 2 || anim == 7)
        {
            rS = new Vector3(0f, -120f, 0f);
        }
        if (anim == 3 || anim == 8)
        {
            rS = new Vector3(0f, 120f, 0f);
        }
        if (anim == 4 || anim == 9)
        {
            rS = new Vector3(0f, 0f, 200f);
        }
        if (anim == 5 || anim == 10)
        {
            rS = new Vector3(0f, 0f, -200f);
        }
        return rS;
    }

    /// <summary>
    /// Codes 13 and 14 start from zero scale; every other code keeps unit scale.
    /// </summary>
    Vector3 scaleImageOrObj(int anim)
    {
        Vector3 rV = new Vector3(1, 1, 1);
        if(anim == 13 || anim == 14)
        {
            rV =  new Vector3(0, 0, 0);
        }
        return rV;
    }

    void rotImageOrObj(int anim)
    {

    }

    /// <summary>
    /// Only codes above 12 set up a graphic sequence. Code 13 picks animation 0 and 14 picks
    /// animation 1; any higher code keeps index 0. The plane is created only if no object with this
    /// element's name plus "_graphicPlane" exists anywhere in the scene.
    /// </summary>
    public void GraphicAnimation(int anim)
    {
        if(anim > 12)
        {
            int index = 0;
            if (GameObject.Find(name + "_graphicPlane") == null)
            {
                addGraphic();
            }
            if(anim == 13)
            {
                index = 0;
            }
            if (anim == 14)
            {
                index = 1;
            }

            text.graphic = true;
            // Requires a scene object named "Anim2TextScrollBuilder" with a `scrollAnimsGraphic`
            // component. The first frame is shown right away, before `graphicTrigger` starts the
            // sequence.
            text.graphicSource = GameObject.Find("Anim2TextScrollBuilder").GetComponent<scrollAnimsGraphic>().animations[index];
            Graphic.mainTexture = text.graphicSource.images[0];
        }
    }


    /// <summary>
    /// `name` here is this class's own string field, not the Unity object name; `GraphicAnimation`
    /// searches for the same "_graphicPlane" name to avoid making a second plane.
    /// </summary>
    void addGraphic()
    {
        GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        plane.name = name + "_graphicPlane";
        plane.transform.parent = transform;
        
        // Unity's Plane primitive lies flat in x-z; turning it -90° about x makes it face along
        // the local z axis.
        plane.transform.localEulerAngles = new Vector3(-90f, 0, 0);
        plane.transform.localPosition = bounds.center;

        // The Plane primitive is 10×10 units, so a scale of size/6 makes it 10/6 of the bounds.
        // For example, bounds 12 wide give scale 2 and a plane 20 units wide.
        plane.transform.localScale = new Vector3(bounds.size.x/6f, 1, bounds.size.y/6f);
        plane.GetComponent<Renderer>().material = Graphic;
    }

    /// <summary>
    /// Each word tweens from where `animByWordStart` left it to its saved `Position`. The move
    /// delay is Order/10 and the scale delay is Order/20, so a word with Order 6 starts scaling at
    /// 0.3 s and moving at 0.6 s.
    /// </summary>
    void animByWord()
    {
        main.UI.revealElement(this, true);
        
        for (int i=0; i < text.wordList.Count; i++)
        {
            for(int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh word = text.wordList[i][j];
                
                LeanTween.moveLocal(word.gameObject, word.Position, findTiming(word.Animation)).setEase(findEase(word.Animation)).setDelay(word.Order / 10f);
                if(word.Animation == 13 || word.Animation == 14)
                {

                    LeanTween.scale(word.gameObject, new Vector3(1, 1, 1), 1f).setEaseOutElastic().setDelay(word.Order / 20f);
                }
            }
        }
    }

	/// <summary>
	/// Does nothing during playback. Any click first ends an active scale tool and commits the
	/// current transform into `Position` and `Scale`.
	/// </summary>
	public void OnMouseDown()
	{

            if (main.UI.play.playing == false)
            {
                if (main.UI.scaleTool == true)
                {
                    main.UI.scaleTool = false;
                    calculDecal();
                }
                if (editMode == false)
                {
                    // Only text and slide objects become the current element and record the drag
                    // start; image clicks are not handled in this branch.
                    if (Type == "text" || Type == "slideobject")
                    {
                        main.UI.currentElement = this;
                        mouseInit = Input.mousePosition;
                        posInit = transform.localPosition;
                        boundsObject();

                        main.UI.clickZoneStatus = 1;


                    }
                }
                else
                {
                    // In edit mode a text click copies its string into the
                    // "textBuilder_updateText" field and slides that field up to y = 200.
                    if (Type == "text")
                    {
                        GameObject.Find("textBuilder_updateText").GetComponent<InputField>().text = text.Text;
                        LeanTween.move(GameObject.Find("textBuilder_updateText").GetComponent<RectTransform>(), new Vector3(0, 200, 0), 0.5f);
                    }
                }
            }
	}

	/// <summary>
	/// Mouse deltas become percentages of half the screen: vertical movement maps to local z and
	/// horizontal movement to local y. Both are divided by 1000/FOV, so a wider field of view moves
	/// the element further. For example, at FOV 60 the divisor is about 16.7, and dragging right by
	/// half the screen width gives 100/16.7 ≈ 6 units on y.
	/// </summary>
	public void OnMouseDrag()
	{
            if (main.UI.play.playing == false)
            {
                if (editMode == false)
                {

                    float w = (Screen.width / 2);
                    float h = (Screen.height / 2);
                    Vector2 differenceInit = new Vector2((Input.mousePosition.y - mouseInit.y) / h * 100, (Input.mousePosition.x - mouseInit.x) / w * 100);

                    float FOV = 1000 / GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView;



                    transform.localPosition = posInit + new Vector3(0, differenceInit[1] / FOV, differenceInit[0] / FOV);

                    // Setting `Position` from the transform stores the new spot in `data` and
                    // marks the scenario as needing a save.
                    Position = transform.localPosition;

                    boundsObject();

                    main.UI.currentScenario.needSave = true;
                }
            }
    }


	/// <summary>
	/// Leaving the element regenerates the current slide's thumbnail and resets the click zone,
	/// even when nothing changed.
	/// </summary>
	public void OnMouseExit(){

        StartCoroutine(main.UI.currentSlide.createThumbnail());
        main.UI.clickZoneStatus = 0;
    
	}

	/// <summary>
	/// The factor is 1 plus the leftward mouse travel divided by 100. Moving 50 px left gives 1.5;
	/// moving 90 px right gives 0.1, which fails the check and leaves the scale unchanged.
	/// </summary>
	public void scaleObj() {

		float differenceInitx = 1+(mouseInit.x - Input.mousePosition.x)/100;


			if (differenceInitx > 0.1) {

				if (Type == "text") {
                    Scale = new Vector3 (scaleInit.x * differenceInitx, scaleInit.y * differenceInitx, scaleInit.z);


				}
				// Images scale on y and z and keep x, while text and slide objects scale on x and
				// y and keep z.
				if (Type == "image") {
					Scale = new Vector3 (scaleInit.x, scaleInit.y * differenceInitx, scaleInit.z * differenceInitx);



				}

				if (Type == "slideobject") {

                    Scale = new Vector3(scaleInit.x * differenceInitx, scaleInit.y * differenceInitx, scaleInit.z);

				}




			}


	}
    /// <summary>
    /// Setting the font rebuilds every word through `updateSentence`, so `text` must already hold
    /// the string to rebuild.
    /// </summary>
    public String Font {
	
		get { return font; }
		set { font = value; 

			StartCoroutine(updateSentence()); }
	}


	/// <summary>
	/// Shares `color1` with `colorObject1`, then pushes the colour to every word's `colorValue`.
	/// </summary>
	public Color colorText {
		get { return color1; }
		set {
			color1 = value;
			for (int i = 0; i < text.wordList.Count; i++) {
				for (int j = 0; j < text.wordList [i].Count; j++) {

					text.wordList [i] [j].colorValue = value;
				}
			}

		}
	}

	/// <summary>
	/// Only RGB is stored in `data`, so alpha is lost on save. The material recolour runs as a
	/// coroutine, and the UI swatch named "ColorObject1" must exist.
	/// </summary>
	public Color colorObject1 {
		get { return color1; }
		set {
			color1 = value;

			data.objectData.color1 = new float[] {value [0], value [1], value [2]};
			StartCoroutine(changeColor(1, value));
			GameObject.Find ("ColorObject1").GetComponent<Image> ().color = value;
		}
	}

	/// <summary>
	/// Same as `colorObject1` for the COLOR2 materials, except the "ColorObject2" swatch is updated
	/// only when it is present.
	/// </summary>
	public Color colorObject2 {
		get { return color2; }
		set {
			color2 = value;


			data.objectData.color2 = new float[] {value [0], value [1], value [2]};
			StartCoroutine(changeColor(2, value));
			if (GameObject.Find ("ColorObject2"))
				GameObject.Find ("ColorObject2").GetComponent<Image> ().color = value;
		}
	}
		

	public int ID {
		get { return id; }
		set { 
			id = value;
			data.ID = value;

		}
	}

	/// <summary>
	/// Keeps the field, the saved array and the transform's local position in step; this is also
	/// why `Awake` creates `data` first.
	/// </summary>
	public Vector3 Position {
		get { return position; }
		set { 
			position = value;
			data.position =new float[]{ value[0],value[1],value[2]};
			transform.localPosition = value;
		}
	}

	public Vector3 Scale {
		get { return scale; }
		set {
			scale = value;
			data.scale = new float[]{ value[0],value[1],value[2]};
			gameObject.transform.localScale = value;

		}
	}


	/// <summary>
	/// Moves the element under the object named "View" plus the number. `SetParent` keeps the world
	/// pose, so the local position, rotation and scale are then restored from the cached fields.
	/// Setting the current value does nothing.
	/// </summary>
	public int View {

		get {
			return view;
		}
		set {

            if(value != view)
            {
                Debug.Log("ok change");
                view = value;

                gameObject.transform.SetParent(GameObject.Find("View" + value.ToString()).transform);
                transform.localPosition = position;
                transform.localEulerAngles = rotation;
                transform.localScale = scale;
                data.view = value;
            }
			
		}
	}

    /// <summary>
    /// The getter reads z for text and x for images; for other types it returns 0.
    /// </summary>
    public float Rotation {

        get {
            float rS = 0;
            if(Type == "text")
            {
                rS = rotation.z;
            }
            if (Type == "image")
            {
                rS = rotation.x;
            }
            return rS;
		}
		// The setter is relative: it rotates the transform by `value` and adds `value` to
		// `data.rotation`, so the saved value is the running total of degrees. Text turns about
		// local z and images about local x; for other types the transform is untouched but the
		// field and data still update.
		set {
            if(Type == "text")
            {
                transform.Rotate(new Vector3(0, 0, value));
            }
            if (Type == "image")
            {
                transform.Rotate(new Vector3(value, 0, 0));
            }
            rotation = transform.localEulerAngles;
            data.rotation += value;

        }
	}

    public float Tilt
    {

        get
        {
            float rS = 0;
            if (Type == "text")
            {
                rS = rotation.x;
            }
            if (Type == "image")
            {
                rS = rotation.z;
            }
            return rS;
        }
        // Also relative: text turns about local y, images about local z, and `data.tilt` collects
        // the total.
        set
        {
            if (Type == "text")
            {
                transform.Rotate(new Vector3(0, value, 0));
            }
            if (Type == "image")
            {
                transform.Rotate(new Vector3(0, 0, value));
            }
            rotation = transform.localEulerAngles;
            data.tilt += value;

        }
    }

	public string Type {
		get { return type; }
		set { 
			type = value;
			data.type = value;
			
		}
	}

	public int Order {
		get { return order; }
		set { 
			order = value;
			data.order = value;
			
		}
	}
	public int Slide {
		get { return slide; }
		set { 
			slide = value;
			data.slide = value;
			
		}
	}

	/// <summary>
	/// Recolours every material of the first child Renderer whose name contains "COLOR" plus the
	/// index, then yields one frame. Unity's `Renderer.materials` gives this renderer its own
	/// material instances.
	/// </summary>
	IEnumerator changeColor(int i,Color c)
	{

		foreach (Material m in gameObject.GetComponentInChildren<Renderer>().materials) {

			if (m.name.Contains ("COLOR" + i.ToString ()) == true) {
				m.color = c;

			}
		}
		yield return null;
	}

	/// <summary>
	/// Returns one more than the highest ID among text, image and slide object elements; other
	/// types are ignored. An empty dictionary gives 1.
	/// </summary>
	public int indexElement(SortedDictionary<int,elementClass> elements){
		int highest = 0;
		
        foreach(KeyValuePair<int, elementClass> pair in elements)
        {
             if(pair.Value.type == "text" || pair.Value.type == "image" || pair.Value.type == "slideobject"){
				if (pair.Value.ID > highest) {
					highest = pair.Value.ID;
				}
            }
		}
		return highest+1;
	}


    	/// <summary>
    	/// Splits the input on newlines and builds one `wordMesh` per non-empty line. An empty line
    	/// is skipped but still advances `posLine`, so it leaves a 7-unit gap. Each line waits for
    	/// its font build before the next one starts.
    	/// </summary>
    	public IEnumerator createSentenceProcess(string txt)
	{


		string[] split = Regex.Split (txt, "[\\n]");
		int posLine = 0;
		gameObject.name = "textPreview";
		Type = "text";

		data.textData = text.Data;
		text.wordList = new List<List<wordMesh>> ();
		data.textData.text = txt;

		data.textData.words =new  List<List<wordData>> ();
		allBounds = new List<Bounds>();

		// `font` must already be set to a key of `main.UI.fontList`.
		var space = main.UI.fontList[font].space;
		// Word orders continue from the number of elements in the scenario, so each new line gets
		// the next number.
		int increm = main.UI.currentScenario.Elements.Count;

		foreach (string sentence in split) {


			if (sentence != string.Empty) {
				var word = createText(sentence);

				text.wordList.Add (new List<wordMesh>());
				data.textData.words.Add (new List<wordData> ());
				yield return StartCoroutine(word.changeFont(this.Font, delegate(bool built)
				{
					word.gameObject.transform.SetParent (this.transform);

					// Temporary placement; `leftText` later recomputes every word position.
					word.Position = new Vector3  (word.bounds.size.x /2f, posLine * -7f, 0f);
						
					word.transform.localEulerAngles = new Vector3(0, 0, 0);
                    word.Order = increm;

                    increm++;
					allBounds.Add(word.bounds);
					text.wordList[text.wordList.Count - 1].Add(word);
					data.textData.words[data.textData.words.Count - 1].Add (word.data);
				}));

			}
			posLine = posLine + 1;

		}


        leftText();


        // The element is shrunk to a tenth and placed at depth 2. Its y is shifted by a tenth of
        // the bounds centre x, in line with the 0.1 scale and the (0, 90, 90) rotation, under
        // which local x maps onto the element's y.
        Scale = new Vector3(0.1f, 0.1f, 0.1f);

        Position = new Vector3(0f, -(bounds.center.x / 10f), 2f);
        transform.localEulerAngles = new Vector3(0f, 90, 90);

        // Rotating by 0 changes nothing but refreshes the `rotation` field from the transform.
        Rotation = 0f;

    }

	/// <summary>
	/// Builds a word object with a `wordMesh`, a VText renderer and a BoxCollider. The face colour
	/// is taken from the "ColorButtonElement" swatch, and the default animation code is 1.
	/// </summary>
	public wordMesh createText(string text)
	{

		GameObject wordObject = new GameObject();



		wordMesh wordM = wordObject.AddComponent<wordMesh> ();
		wordObject.AddComponent<VTextInterface> ();
		VTextInterface charMsg = wordObject.GetComponent<VTextInterface>();
		charMsg.RenderText = text;
		charMsg.layout.Size = 8f;
		charMsg.layout.Major = VTextLayout.align.Center;

		charMsg.parameter.Depth = 0.01f;
		charMsg.parameter.Bevel = 0.02f;
		charMsg.materials[0] = new Material(material_face);
		charMsg.materials[1] = new Material(material_side);
		charMsg.materials[2] = new Material(material_frame);
		// The word's bounds are read from the BoxCollider at the moment it is added.
		wordM.bounds = wordObject.AddComponent<BoxCollider> ().bounds;

        charMsg.materials[0].color = GameObject.Find("ColorButtonElement").GetComponent<Image>().color;
        wordM.Scale = 1f;
        wordM.Animation = 1;
        wordM.Text = text;
        wordObject.name = text;
        wordM.colorValue = charMsg.materials[0].color;

        return wordM;
	}

	/// <summary>
	/// Destroys the current word objects and rebuilds the sentence from `text.text` with the
	/// current font. After the rebuild, every word's local scale is reset to 1. Unity defers the
	/// actual destruction to the end of the frame.
	/// </summary>
	IEnumerator updateSentence()
	{

        

        if (text.wordList != null)
        {
            for (int i = 0; i < text.wordList.Count; i++)
            {

                for (int j = 0; j < text.wordList[i].Count; j++)
                {
                    Destroy(text.wordList[i][j].gameObject);
                }
            }
        }
        yield return StartCoroutine(createSentenceProcess(text.text));
        for (int i = 0; i < text.wordList.Count; i++)
        {

            for (int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh word = text.wordList[i][j];
                word.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        
	}

	/// <summary>
	/// Flags the selection, scale and edit helpers to recompute; all three scene objects must
	/// exist.
	/// </summary>
	public void boundsObject()
	{
        GameObject.Find("selectionElement").GetComponent<selectionElement>().calculate = true;
        GameObject.Find("scaleElement").GetComponent<scaleElement>().calculate = true;
        GameObject.Find("editElement").GetComponent<editElement>().calculate = true;
    }


	public void endClick()
	{
	}

	/// <summary>
	/// Copies the transform back through the setters so that `data` matches what scaling or moving
	/// left in the transform.
	/// </summary>
	public void calculDecal()
	{
		Position = gameObject.transform.localPosition;
		Scale = gameObject.transform.localScale;
	}

	public void confirmTextCreation()
	{
        gameObject.name = "myText"+ID;
        main.UI.currentElement = this;
    }




    public void confirmImageCreation()
	{
        gameObject.name = "myImage"+ID;
        main.UI.currentElement = this;
    }

	public void confirmSlideObjectCreation()
	{
		gameObject.name = "myObj"+ID;
        main.UI.currentElement = this;
    }


	/// <summary>
	/// The union starts as a zero-size box at the origin, so it always contains the local origin.
	/// For example, one word with centre (5,0,0) and size (4,2,0) gives min (0,-1,0) and max
	/// (7,1,0). With no words, the result is zero-size at the origin.
	/// </summary>
	void allBoundsCreate()
	{
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		
		for(int i=0; i<text.wordList.Count; i++)
		{
			for (int j = 0; j < text.wordList [i].Count; j++) {
				
				wordMesh word = text.wordList [i] [j];
				b.Encapsulate (word.bounds);
			}
		}
        bounds = b;


	}

    /// <summary>
    /// Reuses an existing BoxCollider or adds one; either way it is sized to `bounds`, which
    /// BoxCollider reads in local space.
    /// </summary>
    public void createCollider()
    {
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            BoxCollider bx = gameObject.AddComponent<BoxCollider>();
            bx.center = bounds.center;
            bx.size = bounds.size;
        }
        else
        {
            BoxCollider bx = gameObject.GetComponent<BoxCollider>();
            bx.center = bounds.center;
            bx.size = bounds.size;
        }
    }

    /// <summary>
    /// Rebuilds a saved text word by word, each with its own saved font, position, order, animation
    /// and colour. `view` is assigned to the field, so no reparenting happens.
    /// </summary>
    public IEnumerator buildTextFromData(elementData elmt)
	{
		data = elmt;
		text = new TextElement ();
		text.Data = elmt.textData;
		text.wordList = new List<List<wordMesh>>();
		Type = "text";
        ID = elmt.ID;
        Order = elmt.order;
        text.Anim = elmt.textData.anim;
		text.Text = elmt.textData.text;
        view = elmt.view;
		foreach (List<wordData> lw in data.textData.words) {

			List<wordMesh> li = new List<wordMesh> ();
			foreach (wordData w in lw) {
				var word = createText (w.text);



			
				yield return StartCoroutine(word.changeFont(w.font, delegate(bool built)
					{
                        word.gameObject.transform.parent = transform;

						word.Position = new Vector3 (w.position [0],w.position [1],w.position[2]);
						word.Order = w.order;
						word.Animation = w.animation;
						word.colorValue = new Color (w.color [0], w.color [1], w.color [2]);
                        // Each word's bounds centre is placed half its height above its saved
                        // position, matching what the alignment methods store.
                        word.bounds.center = new Vector3 (w.position [0], w.position [1] + word.bounds.size.y / 2, w.position[2]);

						word.transform.localEulerAngles = new Vector3 (0, 0, 0);

					}));

				allBounds.Add (word.bounds);
				li.Add (word);
			}
			text.wordList.Add (li);
		}
		Position = new Vector3(elmt.position[0],elmt.position[1],elmt.position[2]);
		Scale = new Vector3 (elmt.scale [0], elmt.scale [1], elmt.scale [2]);

		allBoundsCreate ();


		createCollider ();
		name = "myText" + ID.ToString ();
		gameObject.name = name;

		// Starts from the base text orientation (0, 90, 90), then reapplies the saved rotation
		// about z and the saved tilt about y, the same axes the text `Rotation` and `Tilt` setters
		// use.
		transform.localEulerAngles = new Vector3 (0, 90, 90);
		transform.Rotate (new Vector3 (0, 0, elmt.rotation));
		transform.Rotate (new Vector3 (0, elmt.tilt, 0));
		rotation = transform.localEulerAngles;

        // Re-creates the graphic plane and sequence when the saved animation code is above 12.
        GraphicAnimation(text.Anim);
        yield return null;
        

	}

    /// <summary>
    /// The model is instantiated from the prefab held by the thumbnail button named after the
    /// image's object type. Its bounds are taken from the first child MeshRenderer before
    /// reparenting, so they are in world space.
    /// </summary>
    public IEnumerator buildImageFromData(elementData elmt)
    {
        data = elmt;
        img = new imageElement();
        img.Data = elmt.imageData;
        img.Path = img.Data.path;
        img.Animation = img.Data.anim;
        img.Object = img.Data.objet;




        GameObject model = GameObject.Find(img.Object + " Thumbnail").GetComponent<ImageObjectButton>().prefab;
        GameObject gO = Instantiate(model);



        bounds = gO.GetComponentInChildren<MeshRenderer>().bounds;

        gO.transform.SetParent(transform);

        gO.transform.localPosition = new Vector3(0, 0, 0);
        gO.transform.localEulerAngles = new Vector3(0, 0, 0);

        ID = elmt.ID;
        Slide = elmt.slide;
        Order = elmt.order;
        name = "myImage" + ID.ToString();
        gameObject.name = name;
        
        Type = "image";
        // A cached texture is reused directly. Otherwise the file is loaded from the scenario's
        // save folder; that coroutine returns before the texture arrives, so the texture is
        // applied later by the callback in `loadImgFromScenario`.
        if (main.UI.currentScenario.textures.ContainsKey(img.Path))
        {
            img.texture = main.UI.currentScenario.textures[img.Path].img;
            GameObject.Find(img.Object + " Thumbnail").GetComponent<ImageObjectButton>().addImageObject(this);
        }
        else
        {
            string folderPath = main.relativePath + "Save/Scenarios/" + main.UI.currentScenario.name + "/";
            yield return StartCoroutine(loadImgFromScenario(folderPath + img.Path));

        }

        Position = new Vector3(elmt.position[0], elmt.position[1], elmt.position[2]);
        Scale = new Vector3(elmt.scale[0], elmt.scale[1], elmt.scale[2]);
        // Resets the orientation, then reapplies the saved rotation about x and tilt about z, the
        // axes the image setters use.
        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.Rotate(new Vector3(elmt.rotation, 0, 0));
        transform.Rotate(new Vector3(0, 0, elmt.tilt));

        rotation = transform.localEulerAngles;


    }

    /// <summary>
    /// Shrinks one axis by the texture's stored ratio: a ratio of 2 gives (1, 1, 0.5) and a ratio
    /// of 0.5 gives (1, 0.5, 1). The path must already be a key of the scenario's textures.
    /// </summary>
    public void ScaleImage()
    {
        float ratio = main.UI.currentScenario.textures[img.Path].ratio;
        if(ratio > 1)
        {
            Scale = new Vector3(1, 1, 1 / ratio);
        }
        else
        {
            Scale = new Vector3(1, ratio, 1);
        }
    }




    public void buildSlideObjectFromData(elementData elmt)
	{

		data = elmt;
		slideobjet = new slideObjectElement ();
		slideobjet.Data = elmt.objectData;
		slideobjet.Path = slideobjet.Data.path;
		slideobjet.Name = slideobjet.Data.name;
		ID = elmt.ID;
		Slide = elmt.slide;
		Order = elmt.order;
		slideobjet.Animation = slideobjet.Data.anim;
		slideobjet.Image = slideobjet.Data.img;


		// A custom image is restored only when the saved flag is set and the path is not empty. A
		// cached texture goes onto the CUSTOM_IMAGE material of the object named `Name` plus
		// "_default"; otherwise it is loaded without waiting.
		if (slideobjet.Image == true && slideobjet.Path != string.Empty) {

            if (main.UI.currentScenario.textures.ContainsKey(slideobjet.Path))
            {
                slideobjet.texture =  main.UI.currentScenario.textures[slideobjet.Path].img;
                main.UI.pickUpMaterial(GameObject.Find(slideobjet.Name + "_default"), "CUSTOM_IMAGE").mainTexture = slideobjet.texture;
            }
            else
            {
                string folderPath = main.relativePath + "Save/Scenarios/" + main.UI.currentScenario.name + "/";
                StartCoroutine(loadImgFromScenario(folderPath + slideobjet.Path));
            }


        }




		// Assigns the field directly, so `data.type` is not written here; `data` is the saved
		// record.
		type = "slideobject";
		
		Position = new Vector3(elmt.position[0],elmt.position[1],elmt.position[2]);
		Scale = new Vector3 (elmt.scale [0], elmt.scale [1], elmt.scale [2]);

		// Base orientation for slide objects. The `Rotation` and `Tilt` setters have no branch for
		// this type, so the transform keeps it.
		transform.localEulerAngles = new Vector3 (0, -90, -90);

        //data is elmt: it already holds the saved rotation and tilt, to which the setters add their value
        Rotation = 0f;
        Tilt = 0f;
        // Saved colours are reapplied only when their arrays exist; `colorObject1` also needs the
        // "ColorObject1" swatch in the scene.
        if (data.objectData.color1 != null)
        {
            colorObject1 = new Color(data.objectData.color1[0], data.objectData.color1[1], data.objectData.color1[2]);
        }
        
        if (data.objectData.color2 != null)
        {

            colorObject2 = new Color(data.objectData.color2[0], data.objectData.color2[1], data.objectData.color2[2]);
        }
    }


    /// <summary>
    /// Codes 6–10 use an elastic ease; every other code uses ease-out sine.
    /// </summary>
    LeanTweenType findEase(int anim)
    {
        LeanTweenType result = LeanTweenType.easeOutSine;

        if (anim == 6 || anim == 7 || anim == 8 || anim == 9 || anim == 10)
        {
            result = LeanTweenType.easeOutElastic;
        }
        return result;
    }

    /// <summary>
    /// Codes 6–10 take 0.6 s and the rest 0.3 s. Only the word tweens use this; images and slide
    /// objects use fixed durations.
    /// </summary>
    float findTiming(int anim)
    {
        float result = 0.3f;
        if (anim == 6 || anim == 7 || anim == 8 || anim == 9 || anim == 10)
        {
            result = 0.6f;
        }
        return result;
    }

    /// <summary>
    /// Replaces the texture in the existing cache entry for the current path; the entry must
    /// already exist. The entry is marked changed, and images are rescaled to the new aspect. The
    /// coroutine ends after one frame, without waiting for the load.
    /// </summary>
    public IEnumerator updateImg(string path)
	{

		string finalPath = "file://" + path;



        StartCoroutine(main.UI.previewFrameFromPath(finalPath, delegate (Texture2D texture)
        {
            if (Type == "image")
            {
                main.UI.currentScenario.textures[img.Path].img = texture;
                main.UI.pickUpMaterial(gameObject, "Image").mainTexture = main.UI.currentScenario.textures[img.Path].img;
                main.UI.currentScenario.textures[img.Path].Dimension = new Vector2(texture.width, texture.height);
                ScaleImage();
                main.UI.currentScenario.textures[img.Path].changed = true;
            }
            if (Type == "slideobject")
            {
                main.UI.currentScenario.textures[slideobjet.Path].img = texture;
                main.UI.currentScenario.textures[slideobjet.Path].Dimension = new Vector2(texture.width, texture.height);
                main.UI.currentScenario.textures[slideobjet.Path].changed = true;
            }
        }));
		yield return null;
	}


	/// <summary>
	/// Stores the loaded file as a new cache entry under a generated name and marks it changed. For
	/// an image, the path is pointed at the entry and the element is registered with its thumbnail
	/// button. For a slide object, the texture goes onto its CUSTOM_IMAGE material.
	/// </summary>
	public IEnumerator createImg(string path)
	{

		string finalPath = "file://" + path;
		
		


        StartCoroutine(main.UI.previewFrameFromPath(finalPath, delegate (Texture2D texture)
        {
            solvoliaTex a = new solvoliaTex();

            a.img = texture;
            a.Dimension = new Vector2(texture.width, texture.height);
            a.changed = true;
            a.name = nameTexture();
            main.UI.currentScenario.textures[a.name] = a;
            if (Type == "image")
            {
                img.Path = a.name;
                GameObject.Find(img.Object + " Thumbnail").GetComponent<ImageObjectButton>().addImageObject(this);

            }




            if (Type == "slideobject")
            {
                slideobjet.Path = a.name;


                main.UI.pickUpMaterial(GameObject.Find(gameObject.name), "CUSTOM_IMAGE").mainTexture = main.UI.currentScenario.textures[a.name].img;
            }
        }));

		yield return null;
		
		
		
	}
	
	
	
	/// <summary>
	/// Loads a saved file into the cache under the element's existing path with `changed` false,
	/// then applies it to the "Image" or "CUSTOM_IMAGE" material. The material is found through the
	/// first scene object that has this GameObject's name.
	/// </summary>
	public IEnumerator loadImgFromScenario(string path)
	{
		
        StartCoroutine(main.UI.previewFrameFromPath(path, delegate (Texture2D texture)
        {
           
         
            
                solvoliaTex a = new solvoliaTex();
                a.img = texture;
                a.Dimension = new Vector2(texture.width, texture.height);
                a.changed = false;
                if (Type == "image")
                {
                    a.name = img.Path;
                    main.UI.currentScenario.textures[img.Path] = a;
                    main.UI.pickUpMaterial(GameObject.Find(gameObject.name), "Image").mainTexture = main.UI.currentScenario.textures[img.Path].img;


                }




                if (Type == "slideobject")
                {

                    a.name = slideobjet.Path;
                    main.UI.currentScenario.textures[slideobjet.Path] = a;
                

                    main.UI.pickUpMaterial(GameObject.Find(gameObject.name), "CUSTOM_IMAGE").mainTexture = main.UI.currentScenario.textures[slideobjet.Path].img;






                }


            



        }));

		yield return null;
	}

	/// <summary>
	/// MD5 of this class's `name` field, the current time as text, and the ID, passed through
	/// `main.Md5Sum`.
	/// </summary>
	string nameTexture()
	{
		return main.Md5Sum(this.name + DateTime.Now.ToString()+this.ID.ToString());
	}





	/// <summary>
	/// Looks for materials named COLOR1, COLOR2 and so on; the index moves on only after a match,
	/// and the loop runs once per material on the first child renderer. The first colour fills the
	/// existing "ColorObject1" swatch. Each further colour gets a cloned swatch 170 units to the
	/// right of the previous one (x = 0 for colour 2, 170 for colour 3). Only colours 1–3 are saved
	/// into `data`.
	/// </summary>
	public void SlideObjetcolorPicker()
	{

		int i = 1;
		for (int j = 0; j < gameObject.GetComponentInChildren<Renderer> ().materials.Length; j++) {




			string MatName = "COLOR" + i.ToString ();
			Material mat = main.UI.pickUpMaterial (gameObject, MatName);

			if (mat != null) {

				if (i == 1) {
					GameObject.Find ("ColorObject1").GetComponent<Image> ().color = mat.color;
				
					data.objectData.color1 = new float[]{mat.color [0], mat.color [1], mat.color [2]};
                    GameObject.Find ("ColorObject1").GetComponent<ColorObject> ().nameColor = "ColorObject1";

                    i++;

				} else {
                        GameObject gOC = Instantiate(GameObject.Find("ColorObject1"));

                        gOC.name = "ColorObject" + i.ToString();
                        gOC.GetComponent<ColorObject>().nameColor = gOC.name;
                        gOC.transform.SetParent(GameObject.Find("SlideObjectColor").transform);
                        gOC.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
                        gOC.transform.localPosition = new Vector3(-170 + 170 * (i-1), 0, 0);
                        gOC.GetComponent<Image>().color = mat.color;




                        if (i == 2)
                    {
                        data.objectData.color2 = new float[] { mat.color[0], mat.color[1], mat.color[2] };
                    }
                    if (i == 3)
                    {
                        data.objectData.color3 = new float[] { mat.color[0], mat.color[1], mat.color[2] };
                    }

                    i++;
                }








            }
        }

		// The slide object counts as image-capable exactly when it has a CUSTOM_IMAGE material.
		if (main.UI.pickUpMaterial(gameObject ,"CUSTOM_IMAGE")!= null) {
			slideobjet.Image = true;
		} else {
			
			slideobjet.Image = false;

		}



	}

    /// <summary>
    /// Every line starts at minus half the widest line's width, so all left edges line up. For
    /// example, with a widest line of 20, each line starts at -10 and a word 8 wide is centred at
    /// -6. Each following line sits 7 units lower.
    /// </summary>
    public void leftText()
    {
        int laps = 0;
       

        List<float> center = findCenter();
        for (int i = 0; i < text.wordList.Count; i++)
        {
            float pX =  - center[center.Count - 1]/2;

            for (int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh word = text.wordList[i][j];
                word.Position = new Vector3(pX + word.bounds.size.x / 2f, laps * -7, 0f);
               
                word.bounds.center = new Vector3(word.Position[0], word.Position[1] + word.bounds.size.y / 2f, word.Position[2]);

                // Advances by the word width plus one average character width (width / length) as
                // spacing.
                pX += word.bounds.size.x + (word.bounds.size.x / word.Text.Length);
               
            }
            laps += 1;
        }
        
		allBoundsCreate ();

		createCollider ();
    }

    public void CenterText()
    {

        int laps = 0;

        float pX = 0;
        List<float> center = findCenter();
        for (int i = 0; i < text.wordList.Count; i++)
        {

            pX = -center[i] / 2;

            for (int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh word = text.wordList[i][j];
                word.Position = new Vector3(pX + word.bounds.size.x / 2f, laps * -7,0f);
               
                word.bounds.center = new Vector3(word.Position[0], word.Position[1] + word.bounds.size.y / 2f, word.Position[2]);

                pX += word.bounds.size.x + (word.bounds.size.x / word.Text.Length);
              
            }
            laps += 1;
        }
        allBoundsCreate ();

		createCollider ();

    }

    /// <summary>
    /// Every line ends at half the widest width. With a widest line of 20 and a line of 12, that
    /// line starts at 10 - 12 = -2.
    /// </summary>
    public void RightText()
    {

        int laps = 0;
       

        List<float> center = findCenter();
        float pX = center[center.Count - 1] / 2f;
        for (int i = 0; i < text.wordList.Count; i++)
        {


            float dif = pX  - center[i];

            for (int j = 0; j < text.wordList[i].Count; j++)
            {

                wordMesh word = text.wordList[i][j];
                word.Position = new Vector3(dif + word.bounds.size.x / 2f, laps * -7, 0f);
                word.bounds.center = new Vector3(word.Position[0], word.Position[1] + word.bounds.size.y / 2f, word.Position[2]);
                dif += word.bounds.size.x + (word.bounds.size.x / word.Text.Length);


            }
            laps += 1;
        }
        allBoundsCreate ();
		createCollider ();
    }

    /// <summary>
    /// Returns one width per line, each including the character-width spacing after every word,
    /// followed by the largest width as the last entry. With no lines the result is just [0].
    /// </summary>
    public List<float> findCenter()
    {
        float totalWidth = 0f;
        List<float> CenterList = new List<float>();


        for (int i = 0; i < text.wordList.Count; i++)
        {

            float width = 0f;
            for (int j = 0; j < text.wordList[i].Count; j++)
            {
                wordMesh wordM = text.wordList[i][j];

                width += wordM.bounds.size.x + (wordM.bounds.size.x / wordM.Text.Length);

            }
            CenterList.Add(width);
            if (width > totalWidth)
            {
                totalWidth = width;
            }
        }
        CenterList.Add(totalWidth);

        return CenterList;


    }

    /// <summary>
    /// Returns one more than the number of elements on the current slide.
    /// </summary>
    public int findOrder()
    {
      
        return main.UI.currentSlide.ListE.Count+1;
    }
}
