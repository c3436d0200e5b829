/*
 * Fills templateList with template thumbnails and shows the ones in one category under the
 * "TemplateContent" container. Start creates the dictionary and starts a coroutine that waits for
 * main.user. Online, new users get templates from the server and created users get them from their
 * own data. Offline, a single default "ARROW01" is built from Resources. When loading reports
 * success, "ARROW01" becomes main.UI.currentTemplate with downloadReady and templateTrigger set.
 * The category methods then reparent the matching thumbnails and resize the container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class templateClass : MonoBehaviour {


    //to Help with the AWS timing
    public float tempoAWS;

    /// <summary>
    /// Set true only after "ARROW01" has been chosen as the current template.
    /// </summary>
    public bool templatesLoaded;
    public bool server;
    //list of templates these refer to the objects that are in the sidemenu
    public Dictionary<string, templateElement> templateList;

    //references main
    public mainClass main;

    //references templatethumbnail prefab
    public GameObject templateThumbnailPrefab;
    /// <summary>
    /// Shown thumbnails are children of this container; chooseTemplates hides the others by
    /// clearing their parent.
    /// </summary>
    public GameObject parentTemplate;

    //list of view of the default album option
    public string[] viewsDefault = {"default/ARROW01-1.png", "default/ARROW01-2.png", "default/ARROW01-3.png", "default/ARROW01-4.png", "default/ARROW01-5.png", "default/ARROW01-6.png", "default/ARROW01-7.png"};

    public Texture2D load_texture;
    public void Start() {
        // main must sit on the same GameObject as this component.
        main = GetComponent<mainClass>();
        templateList = new Dictionary<string, templateElement>();
        parentTemplate = GameObject.Find("TemplateContent");
		initializeTemplates();
    }

    public void Update() {

    }

    //helper function to initialize templates
    //if network takes the templates from the server if new user/ no internet it adds a default one

    public void initializeTemplates() {
        StartCoroutine(templatesLoading());
	}

    //current function for loading templates

    private IEnumerator templatesLoading() {
        // Polls every 0.1 s until main.user exists, because every branch below reads it.
        while(!main.user)
        {
            yield return new WaitForSeconds(.1f);
        }
        if (main.network.network)
        {

            // These two checks are separate ifs, so while online a userStatus other than "new" or
            // "created" loads nothing.
            if (main.user.userStatus == "new")
            {

                //if new user
                yield return main.network.getAllTemplates(load =>
                {
                    if (load)
                    {
                        templatesLoaded = true;
                        // The loaded set must contain the key "ARROW01"; the dictionary indexer
                        // throws if it is absent.
                        main.UI.currentTemplate = templateList["ARROW01"];
                        main.UI.currentTemplate.downloadReady = true;
                        main.UI.currentTemplate.templateTrigger = true;
                        main.user.saveUser();
                        templateCat1();
                    }
                });

            }

            if (main.user.userStatus == "created")
            {
                //grab from json

                yield return main.user.templatesUser(load =>
                {
                    if (load)
                    {
                        main.UI.currentTemplate = templateList["ARROW01"];
                        main.UI.currentTemplate.downloadReady = true;
                        templatesLoaded = true;
                        main.UI.currentTemplate.templateTrigger = true;
                        templateCat1();
                    }
                });


            }
        }
        else
        {
            //if network is down use default template
            templateElement temp = main.template.buildTemplateGameObject();
            temp.main = GameObject.Find("mainClass").GetComponent<mainClass>();
            temp.productID = 0;
            temp.name = "ARROW01";
            temp.displayname = "ARROW01";
            temp.cat = "1";
            // Gives seven views, one for each entry in viewsDefault.
            temp.numViews = viewsDefault.Length;
            temp.rebuild = 1;
            temp.startPoint = new Vector3(50, 0, 0);
            temp.camMode = 1;
            temp.HDRI = 1;
            temp.gameObject.transform.localScale = Vector3.one;
            temp.gameObject.name = "templateThumb_" + temp.name;
            // Resources.Load looks for "default/ARROW01"; the as-cast yields null if no Texture2D
            // is found there.
            load_texture = Resources.Load("default/" + temp.name, typeof(Texture2D)) as Texture2D;
            temp.imgDisplay.texture = load_texture;
            main.user.saveTemplate(temp);

            // Indexer assignment adds the key, or replaces an existing entry.
            templateList["ARROW01"] = temp;
            //Finalize After
            main.UI.currentTemplate = templateList["ARROW01"];

            main.UI.currentTemplate.downloadReady = true;
            templatesLoaded = true;
            main.UI.currentTemplate.templateTrigger = true;

            // Offline, new users are saved but get no category filter; only created users see
            // category 1 applied.
            if (main.user.userStatus == "new")
            {
                main.user.saveUser();
            }

            //if already created
            if (main.user.userStatus == "created")
            {
                templateCat1();
            }
        }


    }

    //REFRESH TEMPLATES RARELY USED SINCE THE TEMPLATES NEVER CHANGE BUT CURRENTLY STILL USED

    public void refreshTemplates() {
		// The callback ignores load, so the current template is reset even when the fetch reports
		// failure.
		StartCoroutine(main.network.getAllTemplates(load => {
			templatesLoaded = true;
			main.UI.currentTemplate = templateList["ARROW01"];
			main.UI.currentTemplate.downloadReady = true;
			main.UI.currentTemplate.templateTrigger = true;
			main.user.saveUser();
            templateCat1();
        }));
    }


    private IEnumerator templatesFromUser() {



        yield return null;


    }

    ///Turns the create gameObject into our data structure and returns it
    public templateElement buildTemplateGameObject() {
        GameObject obj = Instantiate(templateThumbnailPrefab);
        // Passing false keeps the prefab's local layout under the container rather than its world
        // position.
        obj.transform.SetParent(parentTemplate.transform, false);
        return obj.GetComponent<templateElement>();
    }    


    //current functions for catagories
    public void templateCat1() {
        // Each category button filters by its number and slides the underline, looked up by name,
        // to a fixed x.
        StartCoroutine(chooseTemplates(1));
        LeanTween.moveLocalX(GameObject.Find("Cat_Underline"), -375f, 0.2f);
    }
    public void templateCat2() {
        StartCoroutine(chooseTemplates(2));
        LeanTween.moveLocalX(GameObject.Find("Cat_Underline"), -164f, 0.2f);
    }
    public void templateCat3() {
        StartCoroutine(chooseTemplates(3));
        LeanTween.moveLocalX(GameObject.Find("Cat_Underline"), 16f, 0.2f);
    }
    public void templateCat4() {
        StartCoroutine(chooseTemplates(4));
        LeanTween.moveLocalX(GameObject.Find("Cat_Underline"), 200f, 0.2f);
    }

    //chooses the template for catagory uses some funk

    private IEnumerator chooseTemplates(int num) {
        int count = 0;
        foreach (KeyValuePair<string, templateElement> kvp in templateList)
        {
            // cat is a string, so the number is compared as text: 1 matches "1".
            if (kvp.Value.cat != num.ToString())
            {
                // A detached thumbnail leaves the layout but stays in templateList, so a later
                // category can bring it back.
                kvp.Value.transform.parent = null;
            }
            else
            {
                count++;
                if (kvp.Value.transform.parent == null)
                {
                    kvp.Value.transform.parent = parentTemplate.transform;
                }
            }
        }
        // The width allows 320 per shown thumbnail; for example, three matches give 960 by 145.
        parentTemplate.GetComponent<RectTransform>().sizeDelta = new Vector2(320 * count, 145);
        yield return null;
    }
	


}
