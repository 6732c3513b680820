using UnityEngine;

// Classe d'accès aux ressources de Multiplication et Division
public class MthMultDivResources
{
    // Le multiplicateur "x" (choix du type de carte)
    static private Texture2D m_TexButtonMult = null;
    // La barre de Division
    static private Texture2D m_TexBarreLeft = null;
    static private Texture2D m_TexBarreMidd = null;
    static private Texture2D m_TexBarreRight = null;
    // Les textures correspondant aux differents types de cartes
    // ***** Transparent
    static private Texture2D m_TexButtonMultTransparent = null;
    static private Texture2D m_TexBarreLeftTransparent = null;
    static private Texture2D m_TexBarreMiddTransparent = null;
    static private Texture2D m_TexBarreRightTransparent = null;
    // ***** Pokemon
    static private Texture2D m_TexButtonMultPokemon = null;
    static private Texture2D m_TexBarreLeftPokemon = null;
    static private Texture2D m_TexBarreMiddPokemon = null;
    static private Texture2D m_TexBarreRightPokemon = null;

    public static float InterBarre = 12f;

    static private Vector2 m_TexButtonMultDecal = Vector2.zero;      // Le decalage du bouton multiplicateur
    static private float m_TexBarreDecalY = 0.0f;                   // Le decalage de placement des barres

    // Type courant de texture associee aux objets de Multiplycation / Division
    static private MthCardPto.CardType m_CurrentCardType = MthCardPto.CardType.Pokemon;

    // Boolean pour savoir comment on voudra dessiner le multiplicateur
    public bool CanDrawMultiplyBouton()
    {
        return (m_TexButtonMult != null);
    }

    // Boolean pour savoir comment on voudra dessiner la barre de division
    public bool CanDrawDivisionBar()
    {
        // The three bar pieces are drawn together, so division is drawable only when the left,
        // middle and right textures are all loaded.
        return (m_TexBarreLeft != null) && (m_TexBarreMidd != null) && (m_TexBarreRight != null);
    }

    // Preload Texture associees a carte transparente, pour ne pas se trainer des lags de chargement
    static private void PreloadTextureTransparent()
    {
        m_TexButtonMultTransparent = (Texture2D)Resources.Load("Images/Fx/MultDivT/CT04");
        m_TexBarreLeftTransparent = (Texture2D)Resources.Load("Images/Fx/MultDivT/BarreLeft_t");
        m_TexBarreMiddTransparent = (Texture2D)Resources.Load("Images/Fx/MultDivT/BarreMiddle_t");
        m_TexBarreRightTransparent = (Texture2D)Resources.Load("Images/Fx/MultDivT/BarreRight_t");
    }

    // Preload Texture associees a carte pokemon, pour ne pas se trainer des lags de chargement
    static private void PreloadTexturePokemon()
    {
        m_TexButtonMultPokemon = (Texture2D)Resources.Load("Images/Fx/MultDiv/PntMult");
        m_TexBarreLeftPokemon = (Texture2D)Resources.Load("Images/Fx/MultDiv/BarreLeft");
        m_TexBarreMiddPokemon = (Texture2D)Resources.Load("Images/Fx/MultDiv/BarreMiddle");
        m_TexBarreRightPokemon = (Texture2D)Resources.Load("Images/Fx/MultDiv/BarreRight");
    }

    // Fonction permettant de choisir la texture associee aux objets de Multiplycation et Division
    static public void ChooseMultAndDivTexture(MthCardPto.CardType _CardType)
    {
        // Si on a dejà charge le set de Resources chercheees, on y retourne pas
        if ((m_TexButtonMult != null) && (_CardType == m_CurrentCardType))
        {
            // The early return needs both a loaded button texture and an unchanged type, so the
            // first call always loads, even for the default Pokemon type.
            return;
        }
        // On Change le type courant
        m_CurrentCardType = _CardType;

        // Si c'est une carte transparente
        if (_CardType == MthCardPto.CardType.Transparent)
        {
            // Each set is loaded once and kept in its own fields, so switching back and forth
            // between types does not reload from Resources.
            if (m_TexButtonMultTransparent == null)
            {
                PreloadTextureTransparent();
            }
            m_TexButtonMult = m_TexButtonMultTransparent;
            // The offset differs per set because the transparent and Pokemon multiply textures are
            // placed differently against the card edge.
            m_TexButtonMultDecal = new Vector2(30,26);

            m_TexBarreLeft = m_TexBarreLeftTransparent;
            m_TexBarreMidd = m_TexBarreMiddTransparent;
            m_TexBarreRight = m_TexBarreRightTransparent;
            m_TexBarreDecalY = 0.0f;
        }
            // Sinon, on prends les textures normales...
        else
        {
            // Every type other than Transparent, including Letter, falls back to the Pokemon set.
            if (m_TexButtonMultPokemon == null)
            {
                PreloadTexturePokemon();
            }
            m_TexButtonMult = m_TexButtonMultPokemon;
            m_TexButtonMultDecal = new Vector2(13, 13);

            m_TexBarreLeft = m_TexBarreLeftPokemon;
            m_TexBarreMidd = m_TexBarreMiddPokemon;
            m_TexBarreRight = m_TexBarreRightPokemon;
            m_TexBarreDecalY = 0.0f;
        }
    }

    // Fonction permettant de dessiner le bouton de multiplication
    public Rect DrawMultiplyBoutonBetween(Rect _RLeft, Rect _RRight, Vector2 _ZoomGlobal)
    {
        Rect lRect = new Rect();
        Rect lAdaptRect;

        // On repere son placement horizontal pile entre les deux "inter-levels"
        lRect.x = _RRight.x - (m_TexButtonMultDecal.x * _ZoomGlobal.x);

        // The vertical position uses the left card's width, not its height, plus a fixed 36 and
        // the texture offset, all in unzoomed units before screen adaptation.
        lRect.y = _RLeft.y + (_RLeft.width) - ((36 + m_TexButtonMultDecal.y) * _ZoomGlobal.y);

        // Rect de largeur / Hauteur standard
        lRect.width = m_TexButtonMult.width * _ZoomGlobal.x;
        lRect.height = m_TexButtonMult.height * _ZoomGlobal.y;

        // On dessine le rect
        lAdaptRect = GUIUtil.AdaptToScreenR(lRect);
        GUI.DrawTexture(lAdaptRect, m_TexButtonMult);

        // The rect is returned in unzoomed design coordinates, not the screen-adapted one that was
        // drawn.
        return lRect;
    }

    // Fonction permettant de dessiner la barre de Division
    public void DrawDivisionBarBetween(Rect _RNum, Rect _RDen, Vector2 _ZoomGlobal)
    {
        Rect lRectL = new Rect();   // La BarreLeft
        Rect lRectM = new Rect();   // La BarreMiddle
        Rect lRectR = new Rect();   // La BarreRight
        
        // Variable contenant les Rect adaptes à l'ecran
        Rect lAdaptRectL;   // BarreLeft
        Rect lAdaptRectM;   // BarreMiddle
        Rect lAdaptRectR;   // BarreRight

        // ***** Calcul des valeurs intermédiaires ***** //

        // On calcul l'echelle de la barre
        float lRectY = _RNum.y + _RNum.height + m_TexBarreDecalY;
        float lRectHeight = m_TexBarreLeft.height * _ZoomGlobal.y;
        // On cherche ensuite le plus a droite et le plus a gauche des Rect (Num et Denom)
        float lXmin = Mathf.Min(_RNum.x, _RDen.x);
        // The bar spans the union of numerator and denominator, so it is as wide as the wider of
        // the two.
        float lXmax = Mathf.Max(_RNum.x + _RNum.width, _RDen.x + _RDen.width);


        // ***** Dessin des barres ***** //
        // On dessine la BarreLeft
        lRectL.y = lRectY;
        lRectL.height = lRectHeight;
        lRectL.width = m_TexBarreLeft.width * _ZoomGlobal.x;
        lRectL.x = lXmin;
        lAdaptRectL = GUIUtil.AdaptToScreenR(lRectL);
        GUI.DrawTexture(lAdaptRectL, m_TexBarreLeft);
        // On dessine la BarreRight
        lRectR.y = lRectY;
        lRectR.height = lRectHeight;
        lRectR.width = m_TexBarreRight.width * _ZoomGlobal.x;
        // The right cap is aligned so its right edge sits on the widest extent.
        lRectR.x = lXmax - lRectR.width;
        lAdaptRectR = GUIUtil.AdaptToScreenR(lRectR);
        GUI.DrawTexture(lAdaptRectR, m_TexBarreRight);

        // On dessine la BarreMiddle
        lRectM.y = lRectY;
        lRectM.height = lRectHeight;
        lRectM.x = lRectL.x + lRectL.width;
        lRectM.width = lRectR.x - lRectM.x;
        // When the caps overlap because the cards are narrower than both caps, the middle piece is
        // skipped rather than drawn with a negative width.
        if (lRectM.width > 0)
        {
            lAdaptRectM = GUIUtil.AdaptToScreenR(lRectM);
            GUI.DrawTexture(lAdaptRectM, m_TexBarreMidd);
        }
    }

}
