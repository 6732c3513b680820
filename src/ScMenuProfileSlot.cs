/*
 * Runs a horizontal carousel for choosing a profile's avatar image. A continuous position m_T
 * selects a texture number. Six reused slots show consecutive numbers around it, and slot 2 is the
 * selection. Dragging in Update moves m_T directly and builds up a speed. FixedUpdate then applies
 * inertia, snaps m_T to a whole number and rebuilds the slots. The owner calls Start, drives
 * Update, FixedUpdate and OnGUI each frame, and reads m_Answered, m_AnswerYes and m_AvatarChoosen.
 */
using UnityEngine;

public class ScMenuProfileSlot  
{
    public class Slot
    {
        public Texture2D m_Tex; //texture displayed 
        public int m_NumTex; //indicator of which texture is
        /// <summary>
        /// m_R is the on-screen rectangle, recomputed every fixed step. m_Alpha is the opacity,
        /// highest at the central position.
        /// </summary>
        public Rect m_R;
        public float m_Alpha;
    }

    //speed
    private float m_Speed;

    //backup position of button down and current
    private Vector2 m_PosButtonDown;
    /// <summary>
    /// Updated every moving frame, so each frame adds only the movement since the previous one.
    /// </summary>
    private Vector2 m_LastMousePos;
    private float m_TimeButtonDown;
    /// <summary>
    /// True from a press in the slide area until Fire1 is released. While it is true, FixedUpdate
    /// applies no inertia.
    /// </summary>
    private bool m_HasClickedDown = false;

    //continuous (float) value representing which integer texture is displayed on current slot
    float m_T = 5.1f;

    //variation of speed when sliding
    float m_DecreaseSpeed = 0.98f;
    //threshold to set speed to zero
    float m_SeuilSpeed = 0.01f;
    //speed to replace integer texture value
    float m_ReplacementSpeed = 0.02f;

    //integer value corresponding to continuous m_T
    int m_IntegerT = 5;
    //difference between m_IntegerT and m_T (in [0,1])
    float m_DecT = 0.1f;

    //variable used to differentiate between click and sliding
    float m_TimeMaxClic = 0.4f;
    float m_DistMaxClic = 100.0f;

    //distance between two slots
    float m_DistBetweenSlot = 140.0f;

    //array to manage the slots spinning of textures
    public Slot[] m_ASlot = new Slot[6];

    /// <summary>
    /// Reset by Start; the owner polls these after each Update.
    /// </summary>
    public bool m_Answered = false;
    public bool m_AnswerYes = false;
    public bool m_AnswerNo = false;
    /// <summary>
    /// Stays -1 until Yes is pressed, then holds a value from 1 to 26.
    /// </summary>
    public int m_AvatarChoosen = -1;

    private Texture2D m_TexNo;
    private Texture2D m_TexYes;

    private ScMenuProfile2 m_MenuProfile;
    private Rect m_RNo;
    private Rect m_RYes;
    private Rect m_RSlideArea;

    /// <summary>
    /// Halo position, refreshed only while the carousel is at rest.
    /// </summary>
    private Rect m_RHalo;
    
    public ScMenuProfileSlot(ScMenuProfile2 _MenuProfile)
    {
        m_MenuProfile = _MenuProfile;
    }


    public void Start(int _StartNum)
    {
        // Opens exactly on the given number with no fraction and no motion.
        m_T = _StartNum;
        m_IntegerT = _StartNum;
        m_DecT = 0;
        m_Speed = 0.0f;
        m_HasClickedDown = false;

        InitSlots();

        m_Answered = false;
        m_AnswerYes = false;
        m_AnswerNo = false;
        m_AvatarChoosen = -1;

        m_TexNo = (Texture2D)Resources.Load("Images/Fx/Cross64");
        m_TexYes = (Texture2D)Resources.Load("Images/Fx/Tick64");

        // Both buttons take the cross texture's size: Yes copies No's rectangle and only its x
        // changes.
        m_RNo.width = m_TexNo.width;
        m_RNo.height = m_TexNo.height;

        // With button width w, No covers centre-1.5w to centre-0.5w and Yes starts at centre+0.5w,
        // leaving a gap of w around the screen centre.
        m_RNo.x = Screen.width / 2 - m_RNo.width * 3 / 2;
        m_RNo.y = Screen.height * 2 / 3;

        m_RYes = m_RNo;
        m_RYes.x = Screen.width / 2 + m_RNo.width / 2;


        // Presses count as drags only across the full width and the top two thirds of the screen,
        // which ends at the buttons' top edge.
        m_RSlideArea.width = Screen.width;
        m_RSlideArea.height = Screen.height * 2 / 3;
        m_RSlideArea.x = 0;
        m_RSlideArea.y = 0;
    }


    //first initialization of slot array
    public void InitSlots()
    {
        for (int i = 0; i < m_ASlot.Length; i++)
        {
            // Slots are created once and reused when Start is called again.
            if (m_ASlot[i] == null)
            {
                m_ASlot[i] = new Slot();
                m_ASlot[i].m_R = new Rect();
            }

            // Slot i shows number m_IntegerT + i - 2, so slot 2 is the current one; with
            // m_IntegerT = 5 the slots show 3 to 8. The values are not wrapped here before they
            // are passed to GetTextureName.
            m_ASlot[i].m_NumTex = m_IntegerT + i - 2;
            m_ASlot[i].m_Tex = (Texture2D)Resources.Load(PlPlayerAvatar.GetTextureName(m_ASlot[i].m_NumTex));

            m_ASlot[i].m_R.x = m_DistBetweenSlot * (i + 1 + m_DecT);
            m_ASlot[i].m_R.y = 200f;
            m_ASlot[i].m_R.width = m_ASlot[i].m_Tex.width;
            m_ASlot[i].m_R.height = m_ASlot[i].m_Tex.height;
            m_ASlot[i].m_R = GUIUtil.AdaptToScreenR(m_ASlot[i].m_R);
            m_ASlot[i].m_Alpha = 0.0f;

        }

    }

    //compute new slot array when integer part is updated
    public void RecomputeSlots()
    {
        // Reuses loaded textures when the integer part moves. If the first number goes from 3 to
        // 4, slot i takes slot i+1's texture and only slot 5 loads a new one. A forward loop reads
        // each source before it is overwritten.
        int newFirstT = m_IntegerT - 2;
        int oldFirstT = m_ASlot[0].m_NumTex; //picture slot 0 showed before this step

        if (newFirstT > oldFirstT)
        {
            for (int i = 0; i < 6; i++)
            {
                m_ASlot[i].m_NumTex = m_IntegerT + i - 2;
                int j = i + newFirstT - oldFirstT;
                if (j < 6)
                {
                    m_ASlot[i].m_Tex = m_ASlot[j].m_Tex;
                }
                else
                {
                    m_ASlot[i].m_Tex = (Texture2D)Resources.Load(PlPlayerAvatar.GetTextureName(m_ASlot[i].m_NumTex));
                }
            }
        }
        // When moving down, the loop runs backwards for the same reason; if the number is
        // unchanged, nothing is reloaded.
        if (newFirstT < oldFirstT)
        {
            for (int i = 5; i >= 0; i--)
            {
                m_ASlot[i].m_NumTex = m_IntegerT + i - 2;
                int j = i + newFirstT - oldFirstT;
                if (j >= 0)
                {
                    m_ASlot[i].m_Tex = m_ASlot[j].m_Tex;
                }
                else
                {
                    m_ASlot[i].m_Tex = (Texture2D)Resources.Load(PlPlayerAvatar.GetTextureName(m_ASlot[i].m_NumTex));
                }
            }
        }

        for (int i = 0; i < 6; i++)
        {
            float adaptFactor = GUIUtil.AdaptScreenWidthFactor();
            // As the fraction grows, the slots slide left by up to one spacing. At fraction 0,
            // slot i sits at (i+1) spacings.
            m_ASlot[i].m_R.x = m_DistBetweenSlot * (i + 1 - m_DecT) * adaptFactor;

            float centralSlot = m_DistBetweenSlot * 3 * adaptFactor;
            // Opacity drops by 1 for every 2.3 spacings from position 3. At rest, slot 2 gets 1,
            // slot 0 about 0.13, and slot 5 a value below zero.
            m_ASlot[i].m_Alpha = 1 - (Mathf.Abs(m_ASlot[i].m_R.x - centralSlot)) / (2.3f * m_DistBetweenSlot * adaptFactor);

        }

        //description of avatar
        if (m_Speed == 0)
        {
            m_RHalo = m_MenuProfile.m_AvataHalo.pixelInset;
            m_RHalo.x = m_ASlot[2].m_R.x;
            m_RHalo.y = m_ASlot[2].m_R.y + 20 * GUIUtil.AdaptScreenHeightFactor();
        }

    }


    public void Update()
    {



        //Cancel Button
        if (MouseFinger.TestButtonUp(m_RNo))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
            m_Answered = m_AnswerNo = true;
        }

        //Select Button
        if (m_Speed == 0.0f && MouseFinger.TestButtonUp(m_RYes))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
            m_Answered = m_AnswerYes = true;
            // Wraps any integer above -2599 into 1..26. For example, 27 gives 1 and 0 gives 26.
            m_AvatarChoosen = (m_IntegerT - 1 + 26 * 100) % 26 + 1;
        }

        HandleSliding();
    }

    private void HandleSliding()
    {
        // Starts a drag only from inside the slide area.
        if (MouseFinger.TestButtonDown(m_RSlideArea))
        {
            m_PosButtonDown = m_LastMousePos = Input.mousePosition;
            m_TimeButtonDown = Time.time;
            m_HasClickedDown = true;
        }

        //Moving
        if (m_HasClickedDown && Time.time - m_TimeButtonDown > 0.02f)
        {
            float DiffMouseX = -(Input.mousePosition.x - m_LastMousePos.x);
            // One slot spacing of mouse movement moves m_T by 1. Moving left increases it: at
            // width factor 1, a 70-pixel drag left adds 0.5.
            m_T += DiffMouseX / (m_DistBetweenSlot * GUIUtil.AdaptScreenWidthFactor());

            //smooth new position
            m_Speed *= 0.92f;
            // A moving average of the per-frame displacement, normalised to 60 frames per second.
            // It becomes the launch speed for inertia after release.
            m_Speed += 0.08f * DiffMouseX / (m_DistBetweenSlot * GUIUtil.AdaptScreenWidthFactor() * Time.deltaTime * 60);
            m_LastMousePos = Input.mousePosition;
        }

        //Mouse up
        if (Input.GetButtonUp("Fire1"))
        {
            m_HasClickedDown = false;
        }
    }

    public void FixedUpdate()
    {

        if (!m_HasClickedDown)
        {
            // Speed decays by 2% per step. Below 0.01, m_T moves 0.02 per step towards the nearest
            // whole number and snaps once within 0.02. From 5.3, it creeps down to 5 and stops
            // with speed 0.
            m_T += m_Speed;
            m_Speed *= m_DecreaseSpeed;
            if (Mathf.Abs(m_Speed) < m_SeuilSpeed)
            {
                float entRoundOld = Mathf.Round(m_T);
                float delta = entRoundOld - m_T;
                if (Mathf.Abs(delta) < m_ReplacementSpeed)
                {
                    m_T = entRoundOld;
                    m_Speed = 0.0f;
                }
                else
                {
                    m_T += m_ReplacementSpeed * Mathf.Sign(delta);
                }
            }
        }

        // Split every step into a whole and a fractional part. For example, 5.3 gives 5 and 0.3,
        // and -0.2 gives -1 and 0.8, so the fraction stays within [0,1).
        m_IntegerT = Mathf.FloorToInt(m_T);
        m_DecT = m_T - m_IntegerT;
        RecomputeSlots();
    }

    /// <summary>
    /// rendering
    /// </summary>
    public void OnGUI()
    {
        
        

        // The halo stays at the last position where the carousel was at rest.
        GUI.DrawTexture(m_RHalo, m_MenuProfile.m_AvataHalo.texture);

        Color previousColor = GUI.color;
        //Draw the six slots
        for (int i = 0; i < m_ASlot.Length; i++)
        {
            GUI.color = new Color(1, 1, 1, m_ASlot[i].m_Alpha);
            GUI.DrawTexture(m_ASlot[i].m_R, m_ASlot[i].m_Tex);
        }
        GUI.color = new Color(1, 1, 1, 1);
        GUI.DrawTexture(m_RNo, m_TexNo);
        // Yes is drawn dimmed while moving, matching the speed check in Update.
        if (m_Speed != 0)
        {
            GUI.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        GUI.DrawTexture(m_RYes, m_TexYes);
        GUI.color = previousColor;

        //Draw the text 
        GUISkin backSkin = GUI.skin;
        GUI.skin = FontMgr.GetFontTitle(3);
        Rect t = new Rect();
        // The localised prompt is centred horizontally, with its middle at one sixth of the screen
        // height.
        string msg = TextMgr.GetLocalisedWord("Profile.ChooseImage");
        Vector2 requestSize = GUIUtil.MeasureString(msg);
        t.x = Screen.width / 2 - requestSize.x / 2;
        t.y = Screen.height / 6 - requestSize.y / 2;
        t.width = requestSize.x;
        t.height = requestSize.y;
        GUI.Label(t, msg);
        GUI.skin = backSkin;
    }
}
