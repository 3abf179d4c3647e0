/*
 * Runs the upgrade shop scene between races of a session. Start reads the session id and player
 * colour from PlayerPrefs, loads the upgrade list from Database, draws the engine category, spawns
 * display trucks and has each AI truck buy items. Update hit-tests mouse clicks through the UI
 * camera and routes them to category switching, item highlighting (ShowItem), buying or equipping,
 * or loading the race level. _selectedCategory and _selectedItem are the shared state: category
 * methods set the first, ShowItem sets the second, and buy/equip read both. Item objects must be
 * named "Item_<id>" so the id can be parsed and matched to catalogue and database status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [SerializeField]
    private Camera _uiCamera;

    [SerializeField]
    private Material _containerNormal;

    [SerializeField]
    private Material _containerSelected;

    /// <summary>
    /// Every entry's renderer is reset to _containerNormal by ResetCategoryMaterials, so each entry
    /// needs a renderer.
    /// </summary>
    [SerializeField]
    private GameObject[] _categoryContainers;

    /// <summary>
    /// Parents of the category buttons; ShowItem and the Show* methods find the child named
    /// "Container_Category_&lt;Name&gt;" under each one to highlight it.
    /// </summary>
    [SerializeField]
    private GameObject _categoryContainerEngine;

    [SerializeField]
    private GameObject _categoryContainerAero;

    [SerializeField]
    private GameObject _categoryContainerProtective;

    [SerializeField]
    private GameObject _categoryContainerTyres;

    [SerializeField]
    private GameObject _categoryContainerSuspension;

    [SerializeField]
    private GameObject _categoryContainerNitrousFuel;

    /// <summary>
    /// Item groups, one per category; HideUpgradeContainers deactivates all of them and a Show*
    /// method then activates exactly one.
    /// </summary>
    [SerializeField]
    private GameObject _upgradeContainerEngine;

    [SerializeField]
    private GameObject _upgradeContainerAero;

    [SerializeField]
    private GameObject _upgradeContainerProtective;

    [SerializeField]
    private GameObject _upgradeContainerTyres;

    [SerializeField]
    private GameObject _upgradeContainerSuspension;

    [SerializeField]
    private GameObject _upgradeContainerNitrousFuel;

    [SerializeField]
    private TextMesh _textDescription;

    [SerializeField]
    private TextMesh _textEffect;

    [SerializeField]
    private TextMesh _textCost;

    [SerializeField]
    private AudioClip _audioBuy;

    [SerializeField]
    private AudioClip _audioMove;

    [SerializeField]
    private AudioClip _audioSelect;

    [SerializeField]
    private GameObject _raceContainer;

    [SerializeField]
    private Transform[] _truckTransforms;

    [SerializeField]
    private GameObject _monsterTruckPrefab;

    /// <summary>
    /// Shared buy/equip button. Update compares the clicked object with it by reference, and
    /// ShowItem activates or deactivates it with its icon and text per item status.
    /// </summary>
    [SerializeField]
    private GameObject _buyEquip_Container;

    [SerializeField]
    private GameObject _buyEquip_Text;

    [SerializeField]
    private GameObject _buyEquip_Icon;

    [SerializeField]
    private PlaneTextGenerator _moneyHolder_Text;

    [SerializeField]
    private PlaneTextGenerator _nitroHolder_Text;

    /// <summary>
    /// Item ids come from each GameObject's name ("Item_&lt;id&gt;"), not from the number in the
    /// field name.
    /// </summary>
    [SerializeField]
    private GameObject _engineItem1;

    [SerializeField]
    private GameObject _engineItem2;

    [SerializeField]
    private GameObject _engineItem3;

    [SerializeField]
    private GameObject _engineItem4;

    [SerializeField]
    private GameObject _engineItem5;

    [SerializeField]
    private GameObject _engineItem6;

    [SerializeField]
    private GameObject _engineItem7;

    [SerializeField]
    private GameObject _engineItem8;

    [SerializeField]
    private GameObject _engineItem9;

    [SerializeField]
    private GameObject _engineItem10;

    [SerializeField]
    private GameObject _engineItem11;

    [SerializeField]
    private GameObject _engineItem12;

    [SerializeField]
    private GameObject _aeroItem13;

    [SerializeField]
    private GameObject _aeroItem14;

    [SerializeField]
    private GameObject _aeroItem15;

    [SerializeField]
    private GameObject _protectiveItem16;

    [SerializeField]
    private GameObject _protectiveItem17;

    [SerializeField]
    private GameObject _protectiveItem18;

    [SerializeField]
    private GameObject _protectiveItem19;

    [SerializeField]
    private GameObject _protectiveItem20;

    [SerializeField]
    private GameObject _protectiveItem21;

    [SerializeField]
    private GameObject _protectiveItem22;

    [SerializeField]
    private GameObject _protectiveItem23;

    [SerializeField]
    private GameObject _protectiveItem24;

    [SerializeField]
    private GameObject _protectiveItem25;

    [SerializeField]
    private GameObject _protectiveItem26;

    [SerializeField]
    private GameObject _protectiveItem27;

    [SerializeField]
    private GameObject _tyresItem28;

    [SerializeField]
    private GameObject _tyresItem29;

    [SerializeField]
    private GameObject _tyresItem30;

    [SerializeField]
    private GameObject _tyresItem31;

    [SerializeField]
    private GameObject _tyresItem32;

    [SerializeField]
    private GameObject _tyresItem33;

    [SerializeField]
    private GameObject _tyresItem34;

    [SerializeField]
    private GameObject _tyresItem35;

    [SerializeField]
    private GameObject _suspensionItem36;

    [SerializeField]
    private GameObject _suspensionItem37;

    [SerializeField]
    private GameObject _suspensionItem38;

    [SerializeField]
    private GameObject _suspensionItem39;

    [SerializeField]
    private GameObject _nitrousFuelItem40;

    [SerializeField]
    private GameObject _nitrousFuelItem41;

    [SerializeField]
    private GameObject _nitrousFuelItem42;

    [SerializeField]
    private GameObject _nitrousFuelItem43;

    [SerializeField]
    private GameObject _nitrousFuelItem44;

    [SerializeField]
    private GameObject _nitrousFuelItem45;

    [SerializeField]
    private GameObject _nitrousFuelItem46;

    [SerializeField]
    private GameObject _nitrousFuelItem47;

    [SerializeField]
    private GameObject _nitrousFuelItem48;

    [SerializeField]
    private GameObject _nitrousFuelItem49;

    /// <summary>
    /// ShowNitrousRefill shows at most the refill containers whose tank size (3, 6 or 9) matches
    /// the player's tank item.
    /// </summary>
    [SerializeField]
    private GameObject _nitrousRefill3LContainer;

    [SerializeField]
    private GameObject _nitrousRefill6LContainer;

    [SerializeField]
    private GameObject _nitrousRefill9LContainer;

    [SerializeField]
    private TextMesh _textRaceNumber;

    /// <summary>
    /// Drawn by OnGUI at the mouse position, because Start hides the system cursor.
    /// </summary>
    [SerializeField]
    private Texture2D _cursor;

    [SerializeField]
    private GameObject _loadingMenuPrefab;

    //data containers
    List<TruckUpgradeItem> _upgradeItems;
    /// <summary>
    /// Filled once in Start from the "ItemContainer" tag; ResetItemMaterials resets every one of
    /// them to the normal material.
    /// </summary>
    GameObject[] _itemContainers;

    /// <summary>
    /// Holds one of "engine", "aerodynamics", "protective", "tyres", "suspension" or "nitrousfuel";
    /// any other value makes RefreshGUI draw no category.
    /// </summary>
    string _selectedCategory;
    /// <summary>
    /// Null until ShowItem is called with select true or Update falls back to a category's first
    /// item.
    /// </summary>
    GameObject _selectedItem;
    TruckColor _currentPlayerColor;
    /// <summary>
    /// Set by ShowNitrousRefill from the player's tank item and passed to Database refill queries;
    /// stays 0 if the player has no tank item.
    /// </summary>
    int _nitroTankSize;
    string _sessionId;

    // Use this for initialization
    void Start()
    {
        // The cursor is drawn by OnGUI instead.
        Screen.showCursor = false;

        _sessionId = PlayerPrefs.GetString("currentsessionid");
        _currentPlayerColor = Utils.GetTruckColorFromString(PlayerPrefs.GetString("quickrace_playercolour"));
        _upgradeItems = Database.GetUpgradeItems();
        _itemContainers = GameObject.FindGameObjectsWithTag("ItemContainer");
        // Makes the first RefreshGUI show the engine group with its first item selected.
        _selectedCategory = "engine";
        _textRaceNumber.text = "Race #"+Database.GetSessionRaceNumber(_sessionId).ToString()+" of "+ Database.GetSessionNumberOfRaces(_sessionId).ToString();
        // Must run before RefreshGUI, which passes _nitroTankSize to the refill count query.
        ShowNitrousRefill();
        // true makes the category method select its first item (engine item 1 here) rather than
        // re-showing a previous selection.
        RefreshGUI(true);
        SpawnTrucks();
        SetCameraOnPlayerCar();
        ProcessAIPurchases();
    }

    /// <summary>
    /// Destroys every object tagged "TextPlane_Shop", rewrites money and refill counts from the
    /// database, then redraws the current category. initialising true selects the category's first
    /// item with the move sound; false re-shows _selectedItem.
    /// </summary>
    private void RefreshGUI(bool initialising)
    {
        //clear the text boxes
        GameObject[] textContainers = GameObject.FindGameObjectsWithTag("TextPlane_Shop");
        foreach (GameObject go in textContainers)
            Destroy(go);

        int driverMoney = Database.GetDriverMoney(_sessionId, _currentPlayerColor);
        int driverNitroRefills= Database.GetDriverNitroRefills(_sessionId, _currentPlayerColor,_nitroTankSize);
        _moneyHolder_Text.SetText(driverMoney.ToString());
        _nitroHolder_Text.SetText(driverNitroRefills.ToString());

        if (_selectedCategory == "engine") ShowEngineUpgrades(initialising);
        else if (_selectedCategory == "aerodynamics") ShowAeroUpgrades(initialising);
        else if (_selectedCategory == "protective") ShowProtectiveUpgrades(initialising);
        else if (_selectedCategory == "tyres") ShowTyresUpgrades(initialising);
        else if (_selectedCategory == "suspension") ShowSuspensionUpgrades(initialising);
        else if (_selectedCategory == "nitrousfuel") ShowNitrousFuelUpgrades(initialising);
    }

    private void SetCameraOnPlayerCar()
    {
        // Looks up e.g. "Transform_Red" for TruckColor.Red; GameObject.Find returns null when no
        // object has that name, and the next line then throws.
        GameObject playerTransform = GameObject.Find("Transform_" + _currentPlayerColor.ToString());
        // Only the position is copied; camera rotation is left as set in the scene.
        Camera.main.transform.position=playerTransform.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The checks below are separate ifs, so one click runs every matching branch and then
        // always reaches ShowItem.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject menuItem = Utils.GetClickedMenuItem(_uiCamera);
            if (menuItem == null) return;

            // Category clicks pass true, so switching category selects that category's first item.
            if (menuItem.name == "Container_Category_Engine") ShowEngineUpgrades(true);
            if (menuItem.name == "Container_Category_Aero") ShowAeroUpgrades(true);
            if (menuItem.name == "Container_Category_Protective") ShowProtectiveUpgrades(true);
            if (menuItem.name == "Container_Category_Tyres") ShowTyresUpgrades(true);
            if (menuItem.name == "Container_Category_Suspension") ShowSuspensionUpgrades(true);
            if (menuItem.name == "Container_Category_NitrousFuel") ShowNitrousFuelUpgrades(true);
            if (menuItem == _buyEquip_Container)
            {
                //if first item not yet selected, select first item
                if (_selectedCategory == "engine" && _selectedItem == null) _selectedItem = _engineItem1;
                else if (_selectedCategory == "aerodynamics" && _selectedItem == null) _selectedItem = _aeroItem13;
                else if (_selectedCategory == "protective" && _selectedItem == null) _selectedItem = _protectiveItem16;
                else if (_selectedCategory == "tyres" && _selectedItem == null) _selectedItem = _tyresItem28;
                else if (_selectedCategory == "suspension" && _selectedItem == null) _selectedItem = _suspensionItem36;
                else if (_selectedCategory == "nitrousfuel" && _selectedItem == null) _selectedItem = _nitrousFuelItem40;
                
                //if no valid item is selected, exit
                if (_selectedItem.gameObject.name.IndexOf("Item_") == -1) return;

                // E.g. "Item_12" becomes 12; Convert.ToInt32 throws FormatException if the rest of
                // the name is not an integer.
                int itemId = Convert.ToInt32(_selectedItem.gameObject.name.Replace("Item_", string.Empty));
                string status = Database.GetTruckUpgradeItemStatus(_sessionId, _currentPlayerColor, itemId);
                // "new" buys and "owned" equips; "equipped" or any other status does nothing.
                if (status == "new") BuySelectedItem();
                else if (status == "owned") EquipSelectedItem();                

            }
            if (menuItem == _raceContainer) Race();
            // For category, race or button clicks ShowItem returns at its name check, so only item
            // clicks change the selection.
            ShowItem(menuItem, true);
        }
    }

    private void Race()
    {
        // The loading prefab is instantiated in the current scene just before the level change is
        // requested.
        Instantiate(_loadingMenuPrefab, Vector3.zero, Quaternion.identity);
        Application.LoadLevel("TrackBase");
    }

    /// <summary>
    /// Refill items (ids 43, 44, 45) are bought only while the player holds fewer than 10 refills;
    /// any other id is bought straight into the "equipped" state. No money check is made here:
    /// ShowItem deactivates the buy button when the cost exceeds current money.
    /// </summary>
    private void BuySelectedItem()
    {
        int itemId = Convert.ToInt32(_selectedItem.gameObject.name.Replace("Item_", string.Empty));
        if (itemId == 43 || itemId == 44 || itemId == 45)//nitrous refill -> additional logic
        {
            //abort if at max
            int currentNitroRefills=Database.GetDriverNitroRefills(_sessionId, _currentPlayerColor, _nitroTankSize);
            // E.g. 9 refills held: the purchase goes ahead; 10 held: only the select sound plays.
            if (currentNitroRefills < 10)
            {
                Database.BuyNitroRefill(_currentPlayerColor,_sessionId, itemId,true);
                SoundManager.Instance.PlaySoundFX(_audioBuy);
            }
            else SoundManager.Instance.PlaySoundFX(_audioSelect);

        }
        else//standard item
        {
            Database.BuyItem(_currentPlayerColor, _sessionId, itemId, "equipped",true);
            SoundManager.Instance.PlaySoundFX(_audioBuy);
        }
        // Re-read the tank size first, since buying a tank item changes it and RefreshGUI uses it
        // for the refill count.
        ShowNitrousRefill();
        RefreshGUI(false);
    }

    /// <summary>
    /// Equips an owned item through the database, then refreshes tank size and GUI in the same
    /// order as BuySelectedItem.
    /// </summary>
    private void EquipSelectedItem()
    {
        int itemId = Convert.ToInt32(_selectedItem.gameObject.name.Replace("Item_", string.Empty));
        SoundManager.Instance.PlaySoundFX(_audioSelect);
        Database.EquipItem(_currentPlayerColor, _sessionId, itemId);
        ShowNitrousRefill();
        RefreshGUI(false);

    }
    /// <summary>
    /// For each truck from GetTrucksBySessionAI except the player's colour, asks the database four
    /// times for an item; an ItemId above 0 means one was returned, and it is bought as "equipped"
    /// and then equipped. Runs on every Start, so once per shop visit.
    /// </summary>
    private void ProcessAIPurchases()
    {
        List<TruckSessionData> trucksAI = Database.GetTrucksBySessionAI(_sessionId);

        foreach (TruckSessionData ai in trucksAI)
        {
            //skip player since he does the purchasing/equipping manually (from the shop UI)
            if (ai.TruckColor == _currentPlayerColor) continue;

            //4 purchases per AI truck
            for (int i=0;i<4;i++)
            {                
                TruckUpgradeItem nextItem = Database.GetRandomAffordableItem( ai.TruckColor, _sessionId);
                if (nextItem.ItemId > 0)
                {
                    Database.BuyItem(ai.TruckColor, _sessionId, nextItem.ItemId, "equipped",true);
                    Database.EquipItem(ai.TruckColor, _sessionId, nextItem.ItemId);
                }
            }

        }

    }

    /// <summary>
    /// Sets one item's status icon and the shared buy/equip button from database status and money,
    /// highlights the item and its category, and writes the item's name, effect and cost. Because
    /// the button and text are shared, each call overwrites them, so the Show* methods call
    /// ShowItem for the selected item last.
    /// </summary>
    private void ShowItem(GameObject menuItem, bool select)
    {
        //exit if not an upgrade item
        if (menuItem.gameObject.name.IndexOf("Item_") == -1) return;

        //show description
        int itemId = Convert.ToInt32(menuItem.gameObject.name.Replace("Item_", string.Empty));
        int upgradeCost = _upgradeItems.Find(i => i.ItemId == itemId).Cost;
        int currentMoney = Database.GetDriverMoney(_sessionId, _currentPlayerColor);

        //show item status
        GameObject statusIcon = menuItem.transform.parent.Find("Icon_Status").gameObject;        
        string status = Database.GetTruckUpgradeItemStatus(_sessionId, _currentPlayerColor, itemId);

        // E.g. cost 500 with 300 money hides the button; with exactly 500 the next branch shows
        // "buy", since the comparison is inclusive.
        if (status == "new" &&  currentMoney< upgradeCost)
        {
            //don't show status icon if new item but player can't afford it
            statusIcon.renderer.gameObject.active = false;
            _buyEquip_Container.renderer.gameObject.active = false;
            _buyEquip_Icon.renderer.gameObject.active = false;
            _buyEquip_Text.renderer.gameObject.active = false;

        }else if (status == "new" && currentMoney >= upgradeCost)
        {
            //don't show status icon if new item but player CAN ger is
            statusIcon.renderer.gameObject.active = false;
            _buyEquip_Container.renderer.gameObject.active = true;
            _buyEquip_Icon.renderer.gameObject.active = true;
            _buyEquip_Text.renderer.gameObject.active = true;
            _buyEquip_Icon.renderer.material = Resources.Load("Menu/Materials/checkboxchecked") as Material;
            _buyEquip_Text.renderer.material = Resources.Load("Menu/text/Shop/Materials/buy") as Material;

        }
        else if (status == "owned")
        {
            //show check whitout a tick
            statusIcon.renderer.gameObject.active = true;
            statusIcon.renderer.material = Resources.Load("Menu/Materials/checkboxchecked") as Material;
            _buyEquip_Container.renderer.gameObject.active = true;
            _buyEquip_Icon.renderer.gameObject.active = true;
            _buyEquip_Text.renderer.gameObject.active = true;
            _buyEquip_Icon.renderer.material = Resources.Load("Menu/Materials/ok") as Material;
            _buyEquip_Text.renderer.material = Resources.Load("Menu/text/Shop/Materials/equip") as Material;

        }
         else if (status == "equipped")
        {
            //show check WITH tick
            statusIcon.renderer.gameObject.active = true;
            statusIcon.renderer.material = Resources.Load("Menu/Materials/ok") as Material;
            _buyEquip_Container.renderer.gameObject.active = false;
            _buyEquip_Icon.renderer.gameObject.active = false;
            _buyEquip_Text.renderer.gameObject.active = false;
                                    
        }
                

        // select false only refreshes the display, without sound or changing the selection.
        if (select)
        {
            SoundManager.Instance.PlaySoundFX(_audioMove);
            _selectedItem = menuItem;
        }

        // Reset all items first so only this one stays highlighted; in a Show* loop each call
        // moves the highlight, so the last call wins.
        ResetItemMaterials();
        menuItem.renderer.material = _containerSelected;

        // Re-applies the highlight of the current category's button after the item reset.
        if (_selectedCategory == "engine")
        {
            Transform container = _categoryContainerEngine.transform.Find("Container_Category_Engine");
            container.renderer.material = _containerSelected;
        }
        else if (_selectedCategory == "aerodynamics")
        {
            Transform container = _categoryContainerAero.transform.Find("Container_Category_Aero");
            container.renderer.material = _containerSelected;
        }
        else if (_selectedCategory == "protective")
        {
            Transform container = _categoryContainerProtective.transform.Find("Container_Category_Protective");
            container.renderer.material = _containerSelected;
        }
        else if (_selectedCategory == "tyres")
        {
            Transform container = _categoryContainerTyres.transform.Find("Container_Category_Tyres");
            container.renderer.material = _containerSelected;
        }
        else if (_selectedCategory == "suspension")
        {
            Transform container = _categoryContainerSuspension.transform.Find("Container_Category_Suspension");
            container.renderer.material = _containerSelected;
        }
        else if (_selectedCategory == "nitrousfuel")
        {
            Transform container = _categoryContainerNitrousFuel.transform.Find("Container_Category_NitrousFuel");
            container.renderer.material = _containerSelected;
        }

        // Three separate lookups of the same id fill the detail texts.
        _textDescription.text = _upgradeItems.Find(i => i.ItemId == itemId).Name;
        _textEffect.text = _upgradeItems.Find(i => i.ItemId == itemId).EffectDescription;
        _textCost.text = _upgradeItems.Find(i => i.ItemId == itemId).Cost.ToString();
    }

    /// <summary>
    /// Resets every tagged item container, including those in hidden groups.
    /// </summary>
    private void ResetItemMaterials()
    {
        foreach (GameObject container in _itemContainers)
            container.renderer.material = _containerNormal;

    }

    private void ResetCategoryMaterials()
    {
        foreach (GameObject container in _categoryContainers)
            container.renderer.material = _containerNormal;
    }
    
    /// <summary>
    /// Deactivates each group with all its children.
    /// </summary>
    private void HideUpgradeContainers()
    {
        _upgradeContainerEngine.SetActiveRecursively(false);
        _upgradeContainerAero.SetActiveRecursively(false);
        _upgradeContainerProtective.SetActiveRecursively(false);
        _upgradeContainerTyres.SetActiveRecursively(false);
        _upgradeContainerSuspension.SetActiveRecursively(false);
        _upgradeContainerNitrousFuel.SetActiveRecursively(false);
    }

    /// <summary>
    /// Hides all groups, clears highlights, activates the engine group and sets the category before
    /// the ShowItem calls, which read _selectedCategory. Each item's status is refreshed, then the
    /// first item is selected (initialising) or _selectedItem is re-shown so the shared button and
    /// texts describe it.
    /// </summary>
    private void ShowEngineUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerEngine.SetActiveRecursively(true);
        _engineItem1.renderer.material = _containerSelected;
        _selectedCategory = "engine";

        //hide status and command if not owned
        ShowItem(_engineItem1, false);
        ShowItem(_engineItem2, false);
        ShowItem(_engineItem3, false);
        ShowItem(_engineItem4, false);
        ShowItem(_engineItem5, false);
        ShowItem(_engineItem6, false);
        ShowItem(_engineItem7, false);
        ShowItem(_engineItem8, false);
        ShowItem(_engineItem9, false);
        ShowItem(_engineItem10, false);
        ShowItem(_engineItem11, false);
        ShowItem(_engineItem12, false);
        // The selection call must come after the loop, since each ShowItem overwrites the shared
        // button and description.
        if (initialising) ShowItem(_engineItem1, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);
        Transform container = _categoryContainerEngine.transform.Find("Container_Category_Engine");
        container.renderer.material = _containerSelected;
    }

    /// <summary>
    /// Same sequence as ShowEngineUpgrades for the three aerodynamics items.
    /// </summary>
    private void ShowAeroUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerAero.SetActiveRecursively(true);
        _aeroItem13.renderer.material = _containerSelected;
        _selectedCategory = "aerodynamics";
        
        //hide status and command if not owned
        ShowItem(_aeroItem13, false);
        ShowItem(_aeroItem14, false);
        ShowItem(_aeroItem15, false);
        if (initialising) ShowItem(_aeroItem13, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);            
        
        Transform container = _categoryContainerAero.transform.Find("Container_Category_Aero");
        container.renderer.material = _containerSelected;
     }

    /// <summary>
    /// Same sequence as ShowEngineUpgrades for the twelve protective items.
    /// </summary>
    private void ShowProtectiveUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerProtective.SetActiveRecursively(true);
        _protectiveItem16.renderer.material = _containerSelected;
        _selectedCategory = "protective";

        //hide status and command if not owned
        ShowItem(_protectiveItem16, false);
        ShowItem(_protectiveItem17, false);
        ShowItem(_protectiveItem18, false);
        ShowItem(_protectiveItem19, false);
        ShowItem(_protectiveItem20, false);
        ShowItem(_protectiveItem21, false);
        ShowItem(_protectiveItem22, false);
        ShowItem(_protectiveItem23, false);
        ShowItem(_protectiveItem24, false);
        ShowItem(_protectiveItem25, false);
        ShowItem(_protectiveItem26, false);
        ShowItem(_protectiveItem27, false);
        if (initialising) ShowItem(_protectiveItem16, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);
              
        
        Transform container = _categoryContainerProtective.transform.Find("Container_Category_Protective");
        container.renderer.material = _containerSelected;
    }

    /// <summary>
    /// Same sequence as ShowEngineUpgrades for the eight tyre items.
    /// </summary>
    private void ShowTyresUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerTyres.SetActiveRecursively(true);
        _tyresItem28.renderer.material = _containerSelected;
        _selectedCategory = "tyres";

        //hide status and command if not owned
        ShowItem(_tyresItem28, false);
        ShowItem(_tyresItem29, false);
        ShowItem(_tyresItem30, false);
        ShowItem(_tyresItem31, false);
        ShowItem(_tyresItem32, false);
        ShowItem(_tyresItem33, false);
        ShowItem(_tyresItem34, false);
        ShowItem(_tyresItem35, false);
        if (initialising) ShowItem(_tyresItem28, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);
                
        
        Transform container = _categoryContainerTyres.transform.Find("Container_Category_Tyres");
        container.renderer.material = _containerSelected;

    }

    /// <summary>
    /// Same sequence as ShowEngineUpgrades for the four suspension items.
    /// </summary>
    private void ShowSuspensionUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerSuspension.SetActiveRecursively(true);
        _suspensionItem36.renderer.material = _containerSelected;
        _selectedCategory = "suspension";

        //hide status and command if not owned
        ShowItem(_suspensionItem36, false);
        ShowItem(_suspensionItem37, false);
        ShowItem(_suspensionItem38, false);
        ShowItem(_suspensionItem39, false);
        if (initialising) ShowItem(_suspensionItem36, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);
                
        
        Transform container = _categoryContainerSuspension.transform.Find("Container_Category_Suspension");
        container.renderer.material = _containerSelected;

    }

    /// <summary>
    /// Same sequence as ShowEngineUpgrades for the ten nitrous items, and also updates the refill
    /// containers.
    /// </summary>
    private void ShowNitrousFuelUpgrades(bool initialising)
    {
        HideUpgradeContainers();
        ResetCategoryMaterials();
        ResetItemMaterials();

        _upgradeContainerNitrousFuel.SetActiveRecursively(true);
        _nitrousFuelItem40.renderer.material = _containerSelected;
        _selectedCategory = "nitrousfuel";

        //hide status and command if not owned
        ShowItem(_nitrousFuelItem40, false);
        ShowItem(_nitrousFuelItem41, false);
        ShowItem(_nitrousFuelItem42, false);
        ShowItem(_nitrousFuelItem43, false);
        ShowItem(_nitrousFuelItem44, false);
        ShowItem(_nitrousFuelItem45, false);
        ShowItem(_nitrousFuelItem46, false);
        ShowItem(_nitrousFuelItem47, false);
        ShowItem(_nitrousFuelItem48, false);
        ShowItem(_nitrousFuelItem49, false);
        if (initialising) ShowItem(_nitrousFuelItem40, true);
        else if (_selectedItem != null) ShowItem(_selectedItem, false);
                
        
        Transform container = _categoryContainerNitrousFuel.transform.Find("Container_Category_NitrousFuel");
        container.renderer.material = _containerSelected;

        ShowNitrousRefill();
    }
    /// <summary>
    /// Hides all three refill containers, then for each of the player's items with Effect1Property
    /// "NitrousTankSize" stores its value and shows the matching container. With several such items
    /// the last sets _nitroTankSize; a value other than 3, 6 or 9 is stored but shows no container.
    /// Reads colour and session from PlayerPrefs again, not from the fields.
    /// </summary>
    private void ShowNitrousRefill()
    {
        _nitrousRefill3LContainer.SetActiveRecursively(false);
        _nitrousRefill6LContainer.SetActiveRecursively(false);
        _nitrousRefill9LContainer.SetActiveRecursively(false);
        //nitrous refills
        string color = PlayerPrefs.GetString("quickrace_playercolour");
        List<TruckUpgradeItem> playerTruckUpgradeItems = Database.GetTruckSessionUpgradeItems(Utils.GetTruckColorFromString(color), PlayerPrefs.GetString("currentsessionid"));
        foreach (TruckUpgradeItem item in playerTruckUpgradeItems)
        {
            if (item.Effect1Property == "NitrousTankSize")
            {
                _nitroTankSize = item.Effect1Value;

                if (item.Effect1Value == 3) _nitrousRefill3LContainer.SetActiveRecursively(true);
                else if (item.Effect1Value == 6) _nitrousRefill6LContainer.SetActiveRecursively(true);
                else if (item.Effect1Value == 9) _nitrousRefill9LContainer.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Spawns nine trucks at positions 0 to 8, so _truckTransforms needs at least nine entries or
    /// indexing throws.
    /// </summary>
    private void SpawnTrucks()
    {
        AddPlayerTruck(0, TruckColor.Black);
        AddPlayerTruck(1, TruckColor.Blue);
        AddPlayerTruck(2, TruckColor.Green);
        AddPlayerTruck(3, TruckColor.LightBlue);
        AddPlayerTruck(4, TruckColor.Orange);
        AddPlayerTruck(5, TruckColor.Red);
        AddPlayerTruck(6, TruckColor.Silver);
        AddPlayerTruck(7, TruckColor.White);
        AddPlayerTruck(8, TruckColor.Yellow);
    }

    /// <summary>
    /// Places a display-only truck turned 180 degrees about Y, with engine sounds off, small
    /// suspension range, its colour set and its AI, radar and path-following components disabled so
    /// it stays in place.
    /// </summary>
    private void AddPlayerTruck(int spawnPositionIndex, TruckColor color)
    {
        GameObject truck = Instantiate(_monsterTruckPrefab, _truckTransforms[spawnPositionIndex].transform.position, Quaternion.AngleAxis(180f, Vector3.up)) as GameObject;
        MonsterTruck monsterTruck = truck.GetComponent<MonsterTruck>();
        TruckSoundController truckSoundController = truck.GetComponent<TruckSoundController>();

        truckSoundController.TurnOffEngines();
        monsterTruck.SetSuspensionRange(0.05f);
        monsterTruck.SetColor(color);
        monsterTruck.AIControlled = false;
        monsterTruck.SetIsInPitsForVehicleSelection();
        truck.GetComponent<AutonomousVehicle>().enabled=false;
        truck.GetComponent<RadarPing>().enabled=false;
        SteerForPathSimplified path =truck.GetComponent<SteerForPathSimplified>();
        path.enabled=false;
    }
    
    void OnGUI()
    {
        // GUI y runs from the top and mouse y from the bottom, hence Screen.height minus y; e.g.
        // height 768 and mouse y 100 put the 48x48 cursor's top at 663, its left 11 pixels left of
        // the pointer.
        GUI.DrawTexture(new Rect(Input.mousePosition.x - 11, Screen.height - Input.mousePosition.y - 5, 48, 48), _cursor);
    }
}
