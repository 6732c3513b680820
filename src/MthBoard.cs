using UnityEngine;
using Log4N;

// Classe de jeu sur les boards des cartes
public class MthBoard
{
    // Singleton
    public static MthBoard m_Instance = null;   // L'instance de la classe

    // Variables de positionnement des edges
    public Rect m_RectBoard1 = new Rect();
    public Rect m_RectBoard2 = new Rect();
    // Le rect de position du deck
    public Rect m_RectDeck = new Rect();

    // Varaibles a faire bouger au niveau du profile
    public static bool m_SnapPossibleLeft = (false);      // Boolean qui permet d'autoriser ou nn une carte a se faire aspirer par le bord (vers la gauche)
    public static bool m_SnapPossibleRight = (false); // Et vers la droite
    public float m_LineHeight = 500.0f;             // La valeur de l'inteligence artificielle de l'edge (hauteur en Y sur laquelle les cartes sont snapees à l'edge)
    public bool m_IsInLine = false;                 // Boolean signifiant si le mode de jeu est en ligne droite


    // Methode de demarrage de la classe
    public void Start(bool _IsInLine)
    {
        m_Instance = this;
        m_IsInLine = _IsInLine;
        // The 20-unit edge is used both for the line mode height and for the deck margins, in a
        // 1024×768 design space.
        int lEdge = 20;
        SetBoardSize(_IsInLine, lEdge);

        m_RectDeck.x = lEdge;
        m_RectDeck.y = 640;
        m_RectDeck.width = GUIUtil.IpadScreen.x - (lEdge * 2);
        // With y at 640 and an edge of 20, the deck height is 768 − 640 − 40 = 88.
        m_RectDeck.height = GUIUtil.IpadScreen.y - m_RectDeck.y - (2 * lEdge);
    }

    // Fonction d'initialisation
    public void SetBoardSize(bool _IsInLine, int _edge)
    {
        m_RectBoard1 = new Rect(39, 40, 445, 552);
        m_RectBoard2 = new Rect(541, 36, 446, 553);

        if (_IsInLine)
        {
            m_RectBoard1.y = _edge + 300;
            // In line mode each board collapses to a horizontal line at y = 320; the hit tests
            // then use m_LineHeight as the vertical band.
            m_RectBoard1.height = 0;
            m_RectBoard2.y = _edge + 300;
            m_RectBoard2.height = 0;
        }
    }

    // Verifications de position si un point est dans un edge gauche ou droite
    // Note : C'est surement plus pratique de passer par les rect pour tester si on est dedans
    public bool IsInBoard(Vector2 _p)
    {
        bool lInBoardLeft = IsInBoardLeft(_p);
        bool lInBoardRight = IsInBoardRight(_p);

        return lInBoardLeft || lInBoardRight;
    }
    // En mode ligne, la verification est un peu différente
    public bool IsInBoardLeft(Vector2 _p)
    {
        if (!m_IsInLine)
        {
            return m_RectBoard1.Contains(_p);
        }

        if (_p.x < m_RectBoard1.x || _p.x > m_RectBoard1.x + m_RectBoard1.width)
        {
            return false;
        }

        // The band is centred on the line, so with a height of 500 and y at 320 it covers y from
        // 70 to 570; both bounds are inclusive.
        return( _p.y >= m_RectBoard1.y - m_LineHeight / 2
                && _p.y <= m_RectBoard1.y + m_LineHeight / 2);
    }
    // Idem sur le board de droite
    public bool IsInBoardRight(Vector2 _p)
    {
        if (!m_IsInLine)
        {
            return m_RectBoard2.Contains(_p);
        }

        if (_p.x < m_RectBoard2.x || _p.x > m_RectBoard2.x + m_RectBoard2.width)
        {
            return false;
        }

        return( _p.y >= m_RectBoard2.y - m_LineHeight / 2
                && _p.y <= m_RectBoard2.y + m_LineHeight / 2);
    }


    // Idem sur le board, avec une fleche "size"
    public bool IsInBoard(Vector2 _p, float _size)
    {
        bool lInBoardLeft = IsInBoardLeft(_p, _size);
        bool lInBoardRight = IsInBoardRight(_p, _size);

        return lInBoardLeft || lInBoardRight;
    }
    // Renvoit si un vecteur est top donne par la fonction est sur board droite (avec _size de marge)
    public bool IsInBoardRight(Vector2 _p, float _size)
    {
        // The point is the centre of a square of side _size; all four corners must be inside, so a
        // card straddling an edge does not count.
        bool lIsUpLeft = IsInBoardRight(new Vector2(_p.x - _size / 2, _p.y - _size / 2));
        bool lIsUpRight = IsInBoardRight(new Vector2(_p.x + _size / 2, _p.y - _size / 2));
        bool lIsDownRight = IsInBoardRight(new Vector2(_p.x + _size / 2, _p.y + _size / 2));
        bool lIsDownLeft = IsInBoardRight(new Vector2(_p.x - _size / 2, _p.y + _size / 2));
        return lIsUpLeft && lIsUpRight && lIsDownRight && lIsDownLeft;
    }
    // Idem sur le board gauche
    public bool IsInBoardLeft(Vector2 _p, float _size)
    {
        bool lIsUpLeft = IsInBoardLeft(new Vector2(_p.x - _size / 2, _p.y - _size / 2));
        bool lIsUpRight = IsInBoardLeft(new Vector2(_p.x + _size / 2, _p.y - _size / 2));
        bool lIsDownRight = IsInBoardLeft(new Vector2(_p.x + _size / 2, _p.y + _size / 2));
        bool lIsDownLeft = IsInBoardLeft(new Vector2(_p.x - _size / 2, _p.y + _size / 2));
        return lIsUpLeft && lIsUpRight && lIsDownRight && lIsDownLeft;
    }


    // Idem sur le board, avec un rectangle
    public bool IsInBoard(Rect _R)
    {
        bool lIsInBoardLeft = IsInBoardLeft(_R);
        bool lIsInBoardRight = IsInBoardRight(_R);

        return lIsInBoardLeft || lIsInBoardRight;
    }
    // Renvoit si un vecteur est top donne par la fonction est sur board gauche (avec le rectangle donne en marge)
    public bool IsInBoardLeft(Rect _R)
    {
        // All four corners must lie on the same board; a rect across both boards is on neither.
        bool lIsUpLeft = IsInBoardLeft(new Vector2(_R.x, _R.y));
        bool lIsUpRight = IsInBoardLeft(new Vector2(_R.x + _R.width, _R.y));
        bool lIsDownRight = IsInBoardLeft(new Vector2(_R.x + _R.width, _R.y + _R.height));
        bool lIsDownLeft = IsInBoardLeft(new Vector2(_R.x, _R.y + _R.height));
        return lIsUpLeft && lIsUpRight && lIsDownRight && lIsDownLeft;
    }
    // Idem sur le board droite
    public bool IsInBoardRight(Rect _R)
    {
        bool lIsUpLeft = IsInBoardRight(new Vector2(_R.x, _R.y));
        bool lIsUpRight = IsInBoardRight(new Vector2(_R.x + _R.width, _R.y));
        bool lIsDownRight = IsInBoardRight(new Vector2(_R.x + _R.width, _R.y + _R.height));
        bool lIsDownLeft = IsInBoardRight(new Vector2(_R.x, _R.y + _R.height));
        return lIsUpLeft && lIsUpRight && lIsDownRight && lIsDownLeft;
    }


    // Getteur du mirroir d'un vecteur a l'envers par rapport au milieu du board 
    public Vector2 GetMirrorPos(Vector2 Pos)
    {
        Vector2 lRes = Pos;
        // This mirrors around x = 512, the middle of the 1024-wide design space, so 100 becomes
        // 924.
        lRes.x = GUIUtil.IpadScreen.x - lRes.x;
        return lRes;
    }

    // Getteur du mirroir d'un rect a l'envers par rapport au milieu du board 
    public Rect GetMirrorRect(Rect R, float DecalX)
    {
        Rect lRect = R;
        lRect.x = (R.x + R.width / 2) - (DecalX / 2);
        // The result is 1024 − R.x − R.width + DecalX; for instance x 100, width 50 and DecalX 10
        // give 884, so the rect's right edge lands where its left edge was, shifted by DecalX.
        lRect.x = GUIUtil.IpadScreen.x - (lRect.x) - (R.width / 2) + (DecalX / 2);
        return lRect;
    }

    // Methode graphique
    public void OnGUI()
    {
    }
}
