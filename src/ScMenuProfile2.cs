/*
 * Runs the profile screen: four profile slots, plus screens for picking an avatar image, naming
 * the profile and confirming deletion. The static m_WhichMenu state (Select, EditImage, EditName,
 * Question) decides what Update and OnGUI run, and FixedUpdate moves the image carousel only in
 * EditImage. Start restores the slots by matching the names and texture numbers saved in PrefMgr
 * against PlPlayerMgr's player list. The carousel (ScMenuProfileSlot), the name editor
 * (ScMenuProfileText) and ScQuestion each set answer flags, which this class polls. Each flow then
 * returns to Select through SetTexturesSelect, which also sets which buttons are visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScMenuProfile2  : ScBase
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened screen.
    /// </summary>
    public static ScMenuProfile2 m_Inst = null;

    public enum State
    {
        Select,
        EditImage,
        Question,
        EditName
    }

    public ScMenuProfileSlot m_MenuSlot;

    GameObject m_GOModif;
    GameObject m_GOSuppr;
    GameObject m_GOPlay;
    GameObject m_GOPractice;
    Rect m_RectModif;
    Rect m_RectSuppr;

    Texture2D TexNeutre;
    Texture2D TexModif;
    Texture2D TexSuppr;
    Texture2D TexPost;

    public GUITexture m_AvataHalo;
    public GUISkin m_ResultGUISkin;

    private const int m_NbAvatarImage = 26;
    private GUITexture m_Fond;

    //Page des avatars 
    private int m_AvatarPage = 0;
    /// <summary>
    /// Static and shared by all instances. Both SetTexturesSelect and SetTexturesEdit write it, as
    /// well as the button handlers, so changing visibility and changing state always happen
    /// together.
    /// </summary>
    public static State m_WhichMenu;

    //slot management
    public ScMenuProfileText m_MenuText = new ScMenuProfileText();
    private ScQuestion m_Question = new ScQuestion();
    /// <summary>
    /// Indexed by PrefMgr.m_SlotSelected; a null entry is an empty slot that can be created.
    /// </summary>
    public PlPlayerAvatar[] m_AAvatarSlot = new PlPlayerAvatar[4];
    /// <summary>
    /// Loops over m_AGTAvatar run to this count, not to that array's length, so only the first four
    /// entries are ever found and used.
    /// </summary>
    private int m_NbAvatar = 4;
    /// <summary>
    /// Captured when deletion is requested, so the slot erased is the one selected at that moment
    /// even if the selection changes before the answer.
    /// </summary>
    int m_AvatarToDestroy;

    GUITexture[] m_AGTAvatar = new GUITexture[8];

    /// <summary>
    /// Localisation key for the Modify button label, switched to "Profile.Create" when the selected
    /// slot is empty.
    /// </summary>
    string m_ModifText = "Profile.Modify";

    string m_NewName = "new";

    /// <summary>
    /// Expects the named object to exist and carry a GUITexture; its pixelInset is rescaled in
    /// place to the current screen.
    /// </summary>
    private GUITexture LoadAndResizeGUITexture(string name)
    {
        GUITexture res = GameObject.Find(name).guiTexture;
        res.pixelInset = GUIUtil.AdaptToScreenR(res.pixelInset);
        return res;
    }

    void Awake()
    {
        m_Inst = this;
        
        // The back button leads to the "Intro" scene and is handled first in Update.
        CreateScBackButton("Intro");
        // The carousel keeps a reference to this screen so it can read m_AvataHalo's inset and
        // texture.
        m_MenuSlot = new ScMenuProfileSlot(this);
    }

    /// <summary>
    /// retrieve profile from pref
    /// </summary>
    void FillAvatarSlot()
    {

        // A slot is restored only when a player has both the saved name and the saved texture
        // number. With duplicates, the first matching player wins; if none matches, the slot stays
        // empty.
        List<PlPlayerAvatar> lAvatars = PlPlayerMgr.GetLPlayer();

        //each slot
        for (int i = 0; i < m_AAvatarSlot.Length; i++)
        {
            // Cleared first so an entry from an earlier fill cannot survive when the prefs no
            // longer name a player.
            m_AAvatarSlot[i] = null;
            string name = PrefMgr.m_ASlotAvatarName[i];
            int texnum = PrefMgr.m_ASlotAvatarTexNum[i];
            // Both null and empty names count as an empty slot.
            if (name != string.Empty && name != null)
            {
                for (int j = 0; j < lAvatars.Count; j++)
                {
                    if (lAvatars[j].m_Name == name && lAvatars[j].m_TexNum == texnum)
                    {
                        m_AAvatarSlot[i] = lAvatars[j];
                        break;
                    }
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        //retreive profile from pref
        FillAvatarSlot();

        //current state
        m_WhichMenu = State.Select;

        //load textures
        TexNeutre = (Texture2D)Resources.Load("Images/Avatars/avata_neutre");
        // These three textures are loaded here and are not read anywhere else in this class.
        TexModif = (Texture2D)Resources.Load("Images/Fx/modif");
        TexSuppr = (Texture2D)Resources.Load("Images/Fx/suppr");
        TexPost = (Texture2D)Resources.Load("Images/Fx/post");

        // find game objects
        m_GOModif = LoadAndResizeGUITexture("AvModif").gameObject;
        // Modify and Destroy are hit-tested against these rectangles, computed once here from
        // GUIUtil.ExpandRectAtBottom, rather than against their textures.
        m_RectModif = GUIUtil.ExpandRectAtBottom(m_GOModif.guiTexture.GetScreenRect());

        m_GOSuppr = LoadAndResizeGUITexture("AvSuppr").gameObject;
        m_RectSuppr = GUIUtil.ExpandRectAtBottom(m_GOSuppr.guiTexture.GetScreenRect());

        m_GOPlay = LoadAndResizeGUITexture("BtnPlay").gameObject;
        m_GOPractice = LoadAndResizeGUITexture("BtnPractice").gameObject;

        // Must run after both Play and Practice are found, since it moves one and shows or hides
        // the other.
        ManageViewPracticeButton();

        //load avatar GOs
        for (int i = 0; i < m_NbAvatar; i++)
        {
            // Maps index to the scene's grid names: i = 0..3 gives Av_L1_1 to Av_L1_4, and i = 5
            // would give Av_L2_2.
            int row = i / 4 + 1;
            int column = i % 4 + 1;
            m_AGTAvatar[i] = GameObject.Find("Av_L" + row + "_" + column).guiTexture;

            Rect r = m_AGTAvatar[i].pixelInset;

            // Only width and height are scaled here. LoadAndResizeGUITexture instead passes the
            // whole inset through GUIUtil.AdaptToScreenR.
            r.width *= GUIUtil.AdaptScreenWidthFactor();
            r.height *= GUIUtil.AdaptScreenHeightFactor();
            m_AGTAvatar[i].pixelInset = r;
        }

        m_AvataHalo = LoadAndResizeGUITexture("Av_Halo");

        m_Fond = LoadAndResizeGUITexture("Fond");

        

        //set textures according to current state
        switch (m_WhichMenu)
        {
            case State.Select:
                SetTexturesSelect();
                break;
            case State.EditImage:
                SetTexturesEdit();
                break;
        }

    }

    private void ManageViewPracticeButton()
    {
        // When Practice is shown, Play moves to x = -160 scaled so both fit; when Play is alone it
        // sits at -90 scaled.
        Rect r = m_GOPlay.guiTexture.pixelInset;
        if (PrefMgr.m_PracticeIsOpen)
        {
            r.x = -160 * GUIUtil.AdaptScreenWidthFactor();
            m_GOPractice.guiTexture.enabled = true;
        }
        else
        {
            r.x = -90 * GUIUtil.AdaptScreenWidthFactor();
            m_GOPractice.guiTexture.enabled = false;
        }
        m_GOPlay.guiTexture.pixelInset = r;
    }

    //define textures according to select status
    public void SetTexturesSelect()
    {
        // Returns to Select. Every avatar shows its player's texture or the neutral one, and the
        // halo is shown again.
        m_AvataHalo.enabled = true;

        m_WhichMenu = State.Select;
        for (int i = 0; i < m_NbAvatar; i++)
        {
            m_AGTAvatar[i].enabled = true;

            if (m_AAvatarSlot[i] != null)
            {
                m_AGTAvatar[i].texture = (Texture2D)Resources.Load(m_AAvatarSlot[i].m_TexName);
            }
            else
            {

                m_AGTAvatar[i].texture = TexNeutre;
            }
        }

        // A filled, in-range selection shows Modify, Destroy and Play, and Practice only if
        // PrefMgr opens it.
        if (PrefMgr.m_SlotSelected >= 0 && PrefMgr.m_SlotSelected < m_AAvatarSlot.Length &&
            m_AAvatarSlot[PrefMgr.m_SlotSelected] != null &&
            m_AAvatarSlot[PrefMgr.m_SlotSelected].m_Name != null)
        {
            m_GOModif.guiTexture.enabled = true;
            m_ModifText = "Profile.Modify";
            m_GOSuppr.guiTexture.enabled = true;
            m_GOPlay.guiTexture.enabled = true;
            ManageViewPracticeButton();
        }
        else
        {
            // An empty slot offers only Create. An out-of-range or negative selection (for example
            // -1) shows no button at all.
            m_GOModif.guiTexture.enabled = PrefMgr.m_SlotSelected >= 0 && PrefMgr.m_SlotSelected < m_AAvatarSlot.Length;
            m_ModifText = "Profile.Create";
            m_GOSuppr.guiTexture.enabled = false;
            m_GOPlay.guiTexture.enabled = false;
            m_GOPractice.guiTexture.enabled = false;
        }



    }

    //define textures according to edit status
    public void SetTexturesEdit()
    {
        m_AvataHalo.enabled = false;

        // Hides the grid, the halo and all buttons so the carousel drawn by
        // ScMenuProfileSlot.OnGUI is alone on screen.
        m_WhichMenu = State.EditImage;
        for (int i = 0; i < m_NbAvatar; i++)
        {
            m_AGTAvatar[i].enabled = false;
        }

        m_GOModif.guiTexture.enabled = false;
        m_GOSuppr.guiTexture.enabled = false;
        m_GOPlay.guiTexture.enabled = false;
        m_GOPractice.guiTexture.enabled = false;
    }


    void FixedUpdate()
    {
        // The carousel's inertia and snapping run only while the image is being chosen.
        if (m_WhichMenu == State.EditImage) m_MenuSlot.FixedUpdate();

    }

    public void ButtonDestroyPushed()
    {
        // Opens the confirmation dialog; UpdateQuestion acts on its answer.
        m_Question.Start("Profile.ConfirmDestruction");
        m_AvatarToDestroy = PrefMgr.m_SlotSelected;
        m_WhichMenu = State.Question;
    }


    // Update is called once per frame
    void Update()
    {
        // Leaving the scene and the back button take priority; no state handler runs in a frame
        // where either applies.
        if (LeavingScene())
            return;

        if (HandleOnScBackButton())
            return;

        switch (m_WhichMenu)
        {
            case State.Select:
                UpdateButtonSelect();
                break;

            case State.EditImage:
                UpdateButtonEditImage();
                break;

            case State.EditName:
                UpdateButtonEditName();
                break;

            case State.Question:
                UpdateQuestion();
                break;
        }
    }

    public void UpdateButtonSelect()
    {
        //manage high lighting of selected avatar


        if (PrefMgr.m_SlotSelected < 0 || PrefMgr.m_SlotSelected >= m_AAvatarSlot.Length)
        {
            m_AvataHalo.enabled = false;
        }
        else
        {
            m_AvataHalo.enabled = true;
            // Parenting the halo to the selected avatar's transform places it on that avatar.
            m_AvataHalo.transform.parent = m_AGTAvatar[PrefMgr.m_SlotSelected].gameObject.transform;
        }

        //Verify if slot is empty and has been touch
        int whichAvatar = PrefMgr.m_SlotSelected;
        // Editing starts either by tapping the selected slot while it is empty or by pressing
        // Modify/Create. Modify is enabled only for an in-range selection, so the indexing below
        // stays valid.
        if ((whichAvatar >= 0 && whichAvatar < m_AAvatarSlot.Length &&
             m_AAvatarSlot[whichAvatar] == null &&
             MouseFinger.TestButtonUp(m_AGTAvatar[whichAvatar])) ||
            ( m_GOModif.guiTexture.enabled &&
              MouseFinger.TestButtonUp(m_RectModif)))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
            SetTexturesEdit();
            // An existing profile opens the carousel on its own texture number; a new one starts
            // at 1.
            if (m_AAvatarSlot[PrefMgr.m_SlotSelected] != null &&
                m_AAvatarSlot[PrefMgr.m_SlotSelected].m_Name != null)
            {

                m_MenuSlot.Start(m_AAvatarSlot[PrefMgr.m_SlotSelected].m_TexNum);
            }
            else
            {

                m_MenuSlot.Start(1);
            }
        }

        else if (m_GOSuppr.guiTexture.enabled && MouseFinger.TestButtonUp(m_RectSuppr))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
            ButtonDestroyPushed();
        }

        else
        {
            // Play and Practice are both tested. Each toggles its level design in PrefMgr before
            // the common loading below.
            bool shallPlay = false;
            if (m_GOPractice.guiTexture.enabled && MouseFinger.TestButtonUp(m_GOPractice.guiTexture))
            {
                shallPlay = true;
                PrefMgr.TogglePracticeLevelDesign();
            }

            if (m_GOPlay.guiTexture.enabled && MouseFinger.TestButtonUp(m_GOPlay.guiTexture))
            {

                shallPlay = true;
                PrefMgr.TogglePlayLevelDesign();
            }

            if (shallPlay)
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
                // The slot is non-null here, because Play and Practice are enabled only for a
                // filled selected slot.
                PlPlayerMgr.LoadPlayer(m_AAvatarSlot[PrefMgr.m_SlotSelected]);

                PlPlayerMgr.SetCurrentLevelDesign();
                LoadLevel("ScMenuChap");
            }
            else
            {
                //Verify if slot is empty
                for (int i = 0; i < m_NbAvatar; i++)
                {
                    // Tapping an empty slot first selects it and clears the current player; a
                    // second tap is then caught by the edit branch above. Tapping a filled slot
                    // only selects it. Both refresh the buttons through SetTexturesSelect.
                    if (m_AAvatarSlot[i] == null && MouseFinger.TestButtonUp(m_AGTAvatar[i]))
                    {
                        GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
                        PlPlayerMgr.SetNoPlayer();
                        PrefMgr.m_SlotSelected = i;
                        SetTexturesSelect();
                        break;
                    }
                    else if (m_AAvatarSlot[i] != null && MouseFinger.TestButtonUp(m_AGTAvatar[i]))
                    {
                        GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
                        PrefMgr.m_SlotSelected = i;
                        SetTexturesSelect();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// editing avatar image
    /// </summary>
    private void UpdateButtonEditImage()
    {
        m_MenuSlot.Update();
        // The carousel sets m_Answered when Yes or Cancel is pressed. Yes moves on to naming,
        // prefilled with the existing name or empty; Cancel goes back to Select.
        if (m_MenuSlot.m_Answered)
        {

            //answer is yes
            if (m_MenuSlot.m_AnswerYes)
            {
                //if slot exist : modification
                if (PrefMgr.m_SlotSelected >= 0 && PrefMgr.m_SlotSelected < m_AAvatarSlot.Length &&
                    m_AAvatarSlot[PrefMgr.m_SlotSelected] != null &&
                    m_AAvatarSlot[PrefMgr.m_SlotSelected].m_Name != null)
                {
                    m_MenuText.Start(m_AAvatarSlot[PrefMgr.m_SlotSelected].m_Name);
                }
                else
                {
                    m_MenuText.Start(string.Empty);
                }
                m_WhichMenu = State.EditName;
            }
            else //cancelled
            {
                SetTexturesSelect();
            }
        }
    }

        /// <summary>
        /// editing avatar name
        /// </summary>
    private void UpdateButtonEditName()
    {
        m_MenuText.Update();
        if (m_MenuText.m_Answered)
        {
            //answer is yes
            if (m_MenuText.m_AnswerYes)
            {
                //if slot is empty : creation
                if (m_AAvatarSlot[PrefMgr.m_SlotSelected] == null)
                {
                    PlPlayerMgr.CreatePlayer(m_MenuText.m_Text, m_MenuSlot.m_AvatarChoosen);
                    
                }
                else //modification
                {
                    PlPlayerMgr.LoadPlayer(m_AAvatarSlot[PrefMgr.m_SlotSelected]);
                    PlPlayerMgr.ModifyCurrentPlayer(m_MenuText.m_Text, m_MenuSlot.m_AvatarChoosen);
                }
                m_AAvatarSlot[PrefMgr.m_SlotSelected] = PlPlayerMgr.m_CurrentPlayerAvatar;

                // Certain typed names also change progress. "AllOpen"/"ALLOPEN" opens everything
                // for the current player and opens practice. "OpenBonus"/"BONUS" opens practice,
                // and "CloseBonus"/"NOBONUS" closes it. The text is still saved as the profile
                // name.
                if (m_MenuText.m_Text == "AllOpen" || m_MenuText.m_Text == "ALLOPEN")
                {
                    PlPlayerMgr.OpenAllCurrentPlayer();

                    // open bonus
                    PrefMgr.m_PracticeIsOpen = true;
                    PrefMgr.SavePrefs();
                }

                if (m_MenuText.m_Text == "OpenBonus" || m_MenuText.m_Text == "BONUS")
                {
                    // open bonus
                    PrefMgr.m_PracticeIsOpen = true;
                    PrefMgr.SavePrefs();
                }

                if (m_MenuText.m_Text == "CloseBonus" || m_MenuText.m_Text == "NOBONUS")
                {
                    // clos bonus
                    PrefMgr.m_PracticeIsOpen = false;
                    PrefMgr.SavePrefs();
                }
                // FillAvatarSlot later matches the stored name and texture number against the
                // player list. So a slot is restored on the next Start only if these equal the
                // saved player's m_Name and m_TexNum.
                PlPlayerMgr.SaveCurrentPlayer();
                PrefMgr.m_ASlotAvatarName[PrefMgr.m_SlotSelected] = m_MenuText.m_Text;
                PrefMgr.m_ASlotAvatarTexNum[PrefMgr.m_SlotSelected] = m_MenuSlot.m_AvatarChoosen;
                PrefMgr.SavePrefs();


            }
            // Reached on both Yes and Cancel, so naming always ends back in Select.
            SetTexturesSelect();
        }
    }

    private void UpdateQuestion()
    {
        m_Question.Update();
        if (m_Question.m_Answered)
        {
            //answer is yes
            if (m_Question.m_AnswerYes)
            {
                //destroy
                if (m_AAvatarSlot[m_AvatarToDestroy] != null)
                {
                    PlPlayerMgr.LoadPlayer(m_AAvatarSlot[m_AvatarToDestroy]);
                    PlPlayerMgr.DestroyCurrentPlayer();
                }
                PrefMgr.m_ASlotAvatarName[m_AvatarToDestroy] = string.Empty;
                // Texture 1 is the same default the carousel uses when it opens for an empty slot.
                PrefMgr.m_ASlotAvatarTexNum[m_AvatarToDestroy] = 1;
                PrefMgr.SavePrefs();
                m_AAvatarSlot[m_AvatarToDestroy] = null;
            }
            SetTexturesSelect();

        }
    }


    void OnGUI()
    {

        if (LeavingScene())
            return;


        DrawBackButton();

        // Drawing follows the same state switch as Update, so each screen's input and drawing stay
        // paired.
        switch (m_WhichMenu)
        {

            case State.Select:
                OnGUISelect();
                break;

            case State.EditImage:
                m_MenuSlot.OnGUI();
                break;

            case State.EditName:
                m_MenuText.OnGUI();
                break;

            case State.Question:
                m_Question.OnGUI();
                break;
        }
    }

    private void OnGUISelect()
    {
        // The skin is saved here and restored at the end, so later GUI drawing keeps the previous
        // skin.
        GUISkin backSkin = GUI.skin;
        GUI.skin = FontMgr.GetFontTitle(3);

        if (m_WhichMenu == State.Select)
        {
            Rect r = new Rect(0, 0, 300, 100);
            for (int i = 0; i < m_AAvatarSlot.Length; i++)
            {
                if (m_AAvatarSlot[i] != null)
                {

                    Vector2 requestSize = GUIUtil.MeasureString(m_AAvatarSlot[i].m_Name);
                    // GUITexture positions are viewport fractions with y pointing up, while GUI
                    // rectangles use pixels with y pointing down. Hence x is scaled by width and
                    // centred with half the inset and half the text width, and y is flipped.
                    r.x = m_AGTAvatar[i].transform.localPosition.x * Screen.width + m_AGTAvatar[i].pixelInset.width / 2.0f - requestSize.x / 2.0f;
                    r.y = (1.0f - m_AGTAvatar[i].transform.localPosition.y) * Screen.height;
                    // Rotates by -2 degrees about the label's corner, then rotates back by +2 so
                    // the next labels are not tilted.
                    GUIUtility.RotateAroundPivot(-2.0f, new Vector2(r.x, r.y));
                    GUI.Label(r, m_AAvatarSlot[i].m_Name);
                    GUIUtility.RotateAroundPivot(2.0f, new Vector2(r.x, r.y));
                }
            }
        }
        else //edition du nom dans le test
        {

            Vector2 labelSize = GUIUtil.MeasureString("name : ");
            Rect r = new Rect(Screen.width / 3 - labelSize.x - 10.0f, Screen.height * 2 / 3, labelSize.x + 5.0f, labelSize.y + 5.0f);
            GUI.Label(r, "name : ");
            r = new Rect(Screen.width / 3, Screen.height * 2 / 3, Screen.width / 3, labelSize.y + 5.0f);
            m_NewName = GUI.TextArea(r, m_NewName);
        }

            // Labels are drawn only for enabled buttons, so they follow the visibility set in
            // SetTexturesSelect.
            GUI.skin = FontMgr.GetFontTitle(2);
            //buttons
            if (m_GOPlay.guiTexture.enabled)
            {
                ActionFirstPage.DrawButtonText(m_GOPlay, "Play", ActionFirstPage.TextAlignment.Centered);
            }

            if (m_GOPractice.guiTexture.enabled)
            {
                ActionFirstPage.DrawButtonText(m_GOPractice, "Practice", ActionFirstPage.TextAlignment.Centered);
            }

            if (m_GOModif.guiTexture.enabled)
            {
                ActionFirstPage.DrawButtonText(m_GOModif, m_ModifText, ActionFirstPage.TextAlignment.Below);
            }

            if (m_GOSuppr.guiTexture.enabled)
            {
                ActionFirstPage.DrawButtonText(m_GOSuppr, "Profile.Destroy", ActionFirstPage.TextAlignment.Below);
            }


            GUI.skin = FontMgr.GetFontTitle(3);
            //Draw the text 
            Rect t = new Rect();
            // The localised title is centred horizontally, with its middle at one sixth of the
            // screen height.
            string msg = TextMgr.GetLocalisedWord("Profile.ChooseAvatar");
            Vector2 requestSizeLab = GUIUtil.MeasureString(msg);
            t.x = Screen.width / 2 - requestSizeLab.x / 2;
            t.y = Screen.height / 6 - requestSizeLab.y / 2;
            t.width = requestSizeLab.x;
            t.height = requestSizeLab.y;
            GUI.Label(t, msg);

            GUI.skin = backSkin;
       
           
    }
   
}
