/*
 * Runs one booster button through select, fire and cooldown. A click checks gold against the
 * AirStrikeBooster price on the same GameObject; with enough gold it toggles selection, otherwise
 * it dims the button and opens the in-app window. While the button is selected, the next left
 * click elsewhere fires the booster and starts a cooldown that Update counts down each frame. The
 * static BoosterPanel.isHovered flag, set by the pointer handlers, keeps clicks on booster buttons
 * from counting as map clicks.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class BoosterBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Booster booster;
    public bool IsSelected => isSelected;
    [SerializeField]
    private Button boosterBtn;
    [SerializeField]
    private Image cdImg;
    [SerializeField]
    private Text cdText;
    [SerializeField]
    private float cdTime;
    private float currentCDTime;
    private bool isSelected = false;
    public bool IsInCD { get => isInCD; set => isInCD = value; }
    private bool isInCD = false;
    private bool flag;
    private bool isDisabledBeforeShooting;

    private void Awake()
    {
        boosterBtn.onClick.AddListener(OnSelect);
    }
    private void Start()
    {
    }

    /// <summary>
    /// Before shooting starts the button is forced off and marked. Once shooting begins it is
    /// re-enabled a single time, unless a cooldown is running, which keeps its own control of
    /// interactable.
    /// </summary>
    void Update()
    {
        if (GameController.instance.isStartShooting)
        {
            if (!boosterBtn.interactable && isDisabledBeforeShooting && !IsInCD)
            {
                boosterBtn.interactable = true;
                isDisabledBeforeShooting = false;
            }
            CDListener();
            MapClickListener();
        }
        else
        {
            boosterBtn.interactable = false;
            isDisabledBeforeShooting = true;
        }
    }

    private void OnSelect()
    {
        if (!isEnoughMoney)
        {
            NotEnoughMoneyForBoosterClick();
            return;
        }

        IsAvailable(true);
        SetSelected(!isSelected);
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        // A full fill marks the selected state; the cooldown later reuses the same image as a
        // draining bar.
        cdImg.fillAmount = isSelected ? 1 : 0;
    }

    private void StartCD()
    {
        IsInCD = true;
        currentCDTime = cdTime;
        boosterBtn.interactable = false;
    }

    private bool isEnoughMoney => PlayerData.instance.gold >= gameObject.GetComponent<AirStrikeBooster>().price;

    private void CDListener()
    {
        if (IsInCD)
        {
            if (currentCDTime > 0)
            {
                currentCDTime -= Time.deltaTime;
                // Example: cdTime 10 with 3.7 seconds left gives fill 0.37 and text "3", because
                // the cast truncates.
                cdImg.fillAmount = currentCDTime / cdTime;
                cdText.text = ((int)currentCDTime).ToString();
            }
            else
            {
                // Once the timer reaches zero or below, the button comes back and the selection is
                // dropped, so the booster must be chosen again.
                cdText.text = string.Empty;
                boosterBtn.interactable = true;
                isSelected = false;
                IsInCD = false;
            }
        }
    }
    public void NotEnoughMoneyForBoosterClick()
    {
        IsAvailable(false);
        PoppupController.instance.poppup.ShowInAppWindow();
    }

    private void IsAvailable(bool isAvailable)
    {
        Color color = GetComponent<Image>().color;
        color.a = isAvailable ? 1 : 0.6f;
        GetComponent<Image>().color = color;
    }

    private void MapClickListener()
    {
        // The click is ignored while the pointer is over a booster button, when nothing is
        // selected, or during cooldown.
        if (BoosterPanel.isHovered || !isSelected || isInCD) return;
        if (Input.GetMouseButtonDown(0))
        {
            if (PlayerData.instance.AirStrikeAction != null)
            {
                PlayerData.instance.AirStrikeAction.Invoke();
            }
            booster.Embark();
            StartCD();
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        BoosterPanel.isHovered = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        BoosterPanel.isHovered = true;
    }

    public void AddListener(UnityAction onClick)
    {
        boosterBtn.onClick.AddListener(onClick);
    }
}
