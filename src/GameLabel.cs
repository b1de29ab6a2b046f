/*
 * Serves localized text and catalog data, each read by key for the current language value. Some
 * getters cache the parsed result in a field, while others read anew on every call. ChangeLanguage
 * clears the caches so the next access reads the new language. The assortment returned here
 * decides which products GameInApp registers with the store.
 */
using System.Collections.Generic;
using UI.Model;
using UnityEngine;

public class GameLabel : MonoBehaviour
{
    private static GameLabel _instance;
    private ChoiseTroopsSceneLabel _choiseTroopsSceneLabel;
    private InfoUnitSceneLabel _infoUnitSceneLabel;
    private ModalPanelsLabel _modalPanelsLabel;
    private string[] _tips;
    private string[] _levelGroups;
    private Dictionary<string, string> _unitTypes;
    private Dictionary<int, UnitDescription> _unitDescriptions;
    private Roulette.Prize _prize;

    public Market.Assortment Assortment
    {
        get
        {
            // Not cached, so each access reads again and always reflects the current language.
            return Rentemex.Property.ReadProperty<Market.Assortment>("assortment", Rentemex.Language.Value);
        }

    }

    public Roulette.NotificationTwist NotificationTwist
    {
        get
        {
            return Rentemex.Property.ReadProperty<Roulette.NotificationTwist>("notification", Rentemex.Language.Value);
        }
    }

    public ChangeVersion ChangeVersion
    {
        get
        {
            return Rentemex.Property.ReadProperty<ChangeVersion>("change_version", Rentemex.Language.Value);
        }
    }

    public Dictionary<string, string> UnitTypes
    {
        get
        {
            // Built once per language as a map from type to display name; type values must be
            // unique, because Dictionary.Add throws on a duplicate key.
            if (_unitTypes != null)
            {
                return _unitTypes;
            }

            var unitTypeArray = Rentemex.Property.ReadArrayProperty<UnitType>("unit_types", Rentemex.Language.Value);
            _unitTypes = new Dictionary<string, string>();
            for (int i = 0; i < unitTypeArray.Length; i++)
            {
                _unitTypes.Add(unitTypeArray[i].type, unitTypeArray[i].name);
            }

            return _unitTypes;

        }
    }

    public Roulette.Prize Prize
    {
        get
        {
            return Rentemex.Property.ReadProperty<Roulette.Prize>("prizes", Rentemex.Language.Value);
        }
    }

    public Dictionary<int, UnitDescription> UnitDescriptions
    {
        get
        {
            // Cached like UnitTypes but keyed by description id; a repeated id makes Add throw.
            if(_unitDescriptions != null)
            {
                return _unitDescriptions;
            }

            var descriptionArray = Rentemex.Property.ReadArrayProperty<UnitDescription>("unit_descriptions", Rentemex.Language.Value);
            _unitDescriptions = new Dictionary<int, UnitDescription>();
            for(int i = 0; i < descriptionArray.Length; i++)
            {
                _unitDescriptions.Add(descriptionArray[i].id, descriptionArray[i]);
            }

            return _unitDescriptions;
        }
    }

    public string[] LevelGroups
    {
        get
        {
            // If the read returns null, the field stays null and the next access reads again.
            return _levelGroups ?? (_levelGroups = Rentemex.Property.ReadArrayProperty<string>("level_groups", Rentemex.Language.Value));
        }
    }

    public InfoUnitSceneLabel InfoUnitSceneLabel
    {
        get
        {
            // Cached until ChangeLanguage clears the field.
            return _infoUnitSceneLabel ?? (_infoUnitSceneLabel =
                       Rentemex.Property.ReadProperty<InfoUnitSceneLabel>("info_unit_scene", Rentemex.Language.Value));
        }
    }

    public string[] Tips
    {
        get
        {
            return _tips ?? (_tips = Rentemex.Property.ReadArrayProperty<string>("tips", Rentemex.Language.Value));
        }
    }

    public ChoiseTroopsSceneLabel ChoiseTroopsSceneLabel
    {
        get
        {
            return _choiseTroopsSceneLabel ?? (_choiseTroopsSceneLabel = Rentemex.Property.ReadProperty<ChoiseTroopsSceneLabel>("choise_troop_scene", Rentemex.Language.Value));
        }
    }

    public FinalSceneLabel FinalSceneLabel
    {
        // Read anew on each access, so ChangeLanguage has nothing to clear for this getter.
        get { return Rentemex.Property.ReadProperty<FinalSceneLabel>("final_scene", Rentemex.Language.Value); }

    }

    public StartSceneLabel StartSceneLabel
    {
        get { return Rentemex.Property.ReadProperty<StartSceneLabel>("start_scene", Rentemex.Language.Value); }

    }

    public DialogLabel AppraisalPanelLabel
    {
        get { return Rentemex.Property.ReadProperty<DialogLabel>("appraisal_dialog", Rentemex.Language.Value); }
    }

    public ModalPanelsLabel ModalPanelsLabel
    {
        get { return _modalPanelsLabel ?? (_modalPanelsLabel = Rentemex.Property.ReadProperty<ModalPanelsLabel>("modal_panels", Rentemex.Language.Value)); }
    }

    public DialogLabel SurpriseDialogLabel
    {
        get
        {
            return Rentemex.Property.ReadProperty<DialogLabel>("surprise_dialog", Rentemex.Language.Value);
        }
    }

    public TutorialLabel TutorialLabel
    {
        get
        {
            return Rentemex.Property.ReadProperty<TutorialLabel>("tutorial_banner", Rentemex.Language.Value);
        }

    }

    /// <summary>
    /// Clears exactly the seven fields that getters cache. A new cached getter needs its field
    /// reset here too, or it keeps returning text in the old language.
    /// </summary>
    public void ChangeLanguage()
    {
        _choiseTroopsSceneLabel = null;
        _infoUnitSceneLabel = null;
        _modalPanelsLabel = null;
        _unitTypes = null;
        _unitDescriptions = null;
        _levelGroups = null;
        _tips = null;
    }

    public static GameLabel Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The first instance becomes the shared one, and later copies destroy their own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
