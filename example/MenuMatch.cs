// The menu's match pages: the classic select cards and the classic search (Classic_Match), the
// championship select cards and CS_Match (search, draw and bracket).
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    /// <summary>
    /// Builds both select pages and the match panels behind them. It reads
    /// m.core._classicSelectMenu, m.core._championshipsMenu and m.championshipSelect, which
    /// MenuScene sets before calling.
    /// </summary>
    static partial void MatchPages(Menu m)
    {
        // One card prefab object serves as defPage for both page managers.
        var card = CardPrefab();

        var classic = m.core._classicSelectMenu;
        var classicPages = classic.gameObject.AddComponent<ClassicScenePageManager>();
        classicPages.pageView = Pages(classic.transform);
        classicPages.defPage = card;
        ClassicMatch(m);

        var select = m.championshipSelect;
        var csPages = select.gameObject.AddComponent<CSScenePageManager>();
        csPages.pageView = Pages(select.transform);
        csPages.defPage = card;
        ChampionshipMatch(m);
    }

    /// <summary>A card: fee, prize and online count on the front (its i button turns it), the rules on the back.</summary>
    static GameObject CardPrefab()
    {
        var card = Engine.MakePrefab("Card");
        var page = card.AddComponent<ScenePage>();
        var front = Make("Front", card.transform);
        var back = Make("Back", card.transform);
        // The back starts hidden, so a card shows its front until the info button calls
        // TurnToBack.
        back.SetActive(false);
        page._frontSide = front;
        page._backSide = back;
        page._titleImage = Make<Image>("Image_Title", front.transform);
        page._payText = Label("Text_Fee", front.transform);
        page._moneyCountText = Label("Text_Prize", front.transform);
        page._onlineText = Label("Text_Online", front.transform);
        page._descText = Label("Text_Desc", back.transform);
        // Five sprites per set, named title0 to title4, front0 to front4 and back0 to back4;
        // GlobalData's fee and time arrays also have five entries each.
        page._titleSprites = Sprites("title", 5);
        page._frontSprites = Sprites("front", 5);
        page._backSprites = Sprites("back", 5);
        Button("Button_Info", front.transform, null).onClick.AddPersistentListener(page, "TurnToBack");
        Fill(card);
        return card;
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        // Names are the prefix plus the index: Sprites("classic", 5) gives classic0 through
        // classic4, each 200 by 100.
        for (int i = 0; i < count; i++) sprites[i] = Sprite.Create(name + i, 200f, 100f);
        return sprites;
    }

    static PageView Pages(Transform panel)
    {
        return Make<PageView>("PageView", panel);
    }

    /// <summary>The classic search: both fees drain into the pot, then the court loads.</summary>
    static void ClassicMatch(Menu m)
    {
        // Panel places the match panel on the canvas and leaves it hidden.
        var panel = Panel("Classic_Match", m.canvas);
        var match = panel.gameObject.AddComponent<ClassicMatchPanel>();
        var t = panel.transform;
        match._titleSprites = Sprites("classic", 5);
        match._playerFeeText = Label("Text_PlayerFee", t);
        match._competitorFeeText = Label("Text_CompetitorFee", t);
        match._prizeCountText = Label("Text_Pot", t);
        var rolling = Make<CircularRolling>("CircularRolling", t);
        rolling.scrollView = Make<ScrollRect>("ScrollView", rolling.transform);
        rolling.defaultHead = Make<Image>("Image_Head", rolling.transform);
        rolling.damp = 1.5f;
        match._competitorMatcher = rolling;
        // Return goes back to the classic select page through the menu's PanelManager.
        match._returnButton = Button("Button_Return", t, () => m.manager.OpenPanel(m.core._classicSelectMenu)).gameObject;
    }

    /// <summary>CS_Match: the search (the draw of eight) and the bracket of 4 + 2 + 1 slots.</summary>
    static void ChampionshipMatch(Menu m)
    {
        var cs = m.core._championshipsMenu;
        // This Button_Back is the one MenuScene's back-button loop added to CS_Match; if that loop
        // had not run, Find would return null and this line would throw.
        cs.transform.Find("Button_Back").gameObject.SetActive(false);
        // CS_Match gets its own PanelManager, shared by CSPanelManager and CSMatchStart, which
        // both also hold the bracket panel.
        var panels = Make<PanelManager>("PanelManager", cs.transform);
        var search = Panel("Panel_Search", cs.transform);
        var bracket = Panel("Panel_Bracket", cs.transform);
        var core = cs.gameObject.AddComponent<CSPanelManager>();
        core._panelManager = panels;
        core._searchPanel = search;
        core._matchPanel = bracket;

        var start = search.gameObject.AddComponent<CSMatchStart>();
        start._panelManager = panels;
        start._matchPanel = bracket;
        Label("Text_Searching", search.transform, "Searching for players...");
        // Back runs start.Return() first and only then opens the main panel.
        Button("Button_Back", search.transform, () => { start.Return(); m.manager.OpenPanel(m.main); });

        var layer = bracket.gameObject.AddComponent<CSMathLayer>();
        var b = bracket.transform;
        // The bracket has seven slots: four quarters in _panels1, two semis in _panels2 and the
        // final alone in _panels3.
        layer._panels1 = new[] { Slot("Quarter1", b), Slot("Quarter2", b), Slot("Quarter3", b), Slot("Quarter4", b) };
        layer._panels2 = new[] { Slot("Semi1", b), Slot("Semi2", b) };
        layer._panels3 = Slot("Final", b);
        // Return calls the layer's ReturnBtonCallback before opening the main panel.
        layer._returnButton = Button("Button_Return", b, () => { layer.ReturnBtonCallback(); m.manager.OpenPanel(m.main); }).gameObject;

        // The layer's dialog prefab is built here rather than by TextDialogPrefab, under the name
        // TextDialog, with the same Text_Tips label and a CloseDialog button.
        var dialog = Engine.MakePrefab("TextDialog");
        var text = dialog.AddComponent<TextDialogPanel>();
        text._tipsText = Label("Text_Tips", dialog.transform);
        Button("Button_Close", dialog.transform, null).onClick.AddPersistentListener(text, "CloseDialog");
        layer._dialogPrefab = dialog;
    }

    static CSMathPanel Slot(string name, Transform parent)
    {
        var slot = Make<CSMathPanel>(name, parent);
        // Each slot holds two players: both names start as ???, and heads and medals come in
        // matching pairs by index.
        slot._names = new[] { Label("Name1", slot.transform, "???"), Label("Name2", slot.transform, "???") };
        slot._heads = new[] { Make<Image>("Head1", slot.transform), Make<Image>("Head2", slot.transform) };
        slot._medals = new[] { Make<Image>("Medal1", slot.transform), Make<Image>("Medal2", slot.transform) };
        // Medals start hidden.
        foreach (var medal in slot._medals) medal.gameObject.SetActive(false);
        slot._grayColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        return slot;
    }
}
