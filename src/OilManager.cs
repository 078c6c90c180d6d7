/*
 * Keeps a refilling count of at most five units, which gains one unit every 180 seconds, alongside
 * a separate purchased count, and builds the GUI frame that shows both with a countdown. Start
 * restores the last refill moment from six PlayerPrefs ints, credits each whole period elapsed
 * since then and works out the seconds left in the current one. Update then counts down against
 * Time.realtimeSinceStartup. The counts and refill time are written back to PlayerPrefs as they
 * change. MakeFrame must run before ChangeCount, ChangeOilCount or ChangeTime, which use the
 * elements it creates.
 */
using UnityEngine;

public class OilManager : MonoBehaviour
{
  /// <summary>
  /// The charge time.
  /// </summary>
  private const int ChargeTime = 180;
  
  /// <summary>
  /// The max count.
  /// </summary>
  private const int MaxCount = 5;
  
  /// <summary>
  /// The frame.
  /// </summary>
  private NGElement frame;
  
  /// <summary>
  /// The tg oils.
  /// </summary>
  private NGToggleButton[] tgOils;
  
  /// <summary>
  /// The time.
  /// </summary>
  private NGTime time;
  
  /// <summary>
  /// The number count.
  /// </summary>
  private NGNum numOilCount;

  /// <summary>
  /// Gates Update. Update clears it once the count is full or no time remains.
  /// </summary>
  private bool countTime = true;
  
  /// <summary>
  /// The count.
  /// </summary>
  private int count;

  /// <summary>
  /// Purchased units, kept apart from the capped count, shown by numOilCount and stored under
  /// "CashOilCount".
  /// </summary>
  private int cashCount;

  /// <summary>
  /// Moment the current refill period began.
  /// </summary>
  private System.DateTime lastStartTime;

  /// <summary>
  /// The remain time.
  /// </summary>
  private int remainTime;
  
  /// <summary>
  /// Time.realtimeSinceStartup value at which the current period ends; remainTime is recomputed
  /// from it.
  /// </summary>
  private float realTime;

  public int GetTotalCount()
  {
    return count + cashCount;
  }
  
  /// <summary>
  /// Gets the frame.
  /// </summary>
  /// <returns>
  /// A <see cref="NGElement"/>
  /// </returns>
  public NGElement GetFrame()
  {
    // Builds the frame lazily on first request.
    if (frame == null)
    {
      MakeFrame();
    }
    return this.frame;
  }
  
  /// <summary>
  /// Makes the frame.
  /// </summary>
  private void MakeFrame()
  {
    if (frame != null)
      return;

    // Five toggles 63 units apart from x = 48 show a filled texture when on and a grey one when
    // off. Their callback is null, so clicking them never toggles them.
    tgOils = new NGToggleButton[MaxCount];
    // The root frame is itself a button that opens the shop.
    frame = new NGButton(NG.NGGUI.LAYOUT.LayoutCT, 
                         new Rect( -50, 8, 0, 0), 
                         "Main/original-oilbar-oilbar", 
                         ClickedShop);
    
    for (int i = 0 ; i < MaxCount ; i++)
    {
      tgOils[ i ] = new NGToggleButton(NG.NGGUI.LAYOUT.LayoutLT, new Rect(48 + 63 * i, 9, 0, 0), "Main/original-oilbar-oil" , "Main/original-oilbar-greyoil", null);
      frame.Add(tgOils[ i ]);
    }
    
    NGElement cashFrame = new NGElement(NG.NGGUI.LAYOUT.LayoutLT, 
                                        new Rect(390, 0,0,0),
                                        "Main/original-oilbar-timebar-M");
    frame.Add(cashFrame);
    
    NGElement oil = new NGElement(NG.NGGUI.LAYOUT.LayoutLT,
                                  new Rect(14,16,0,0),
                                  "Main/original-oilbar-small oil");
    
    cashFrame.Add(oil);
    
    NGElement plus = new NGElement(NG.NGGUI.LAYOUT.LayoutLT,
                                   new Rect(48,24,0,0),
                                   "Main/original-oilbar-Plus");
    
    cashFrame.Add(plus);
    
    // A gap of -6 makes the purchased-count digits overlap by 6 units.
    numOilCount = new NGNum(NG.NGGUI.LAYOUT.LayoutLT, 
                            new Rect(76,20,0,0), 
                            "Game/num{0}", 
                            0,
                            -6);
    
    cashFrame.Add(numOilCount);
    
    NGButton shop = new NGButton(NG.NGGUI.LAYOUT.LayoutRT, 
                                 new Rect(-20,-8,0,0), 
                                 "Main/original-oilbar-Plus button",
                                 ClickedShop);
    cashFrame.Add(shop);
    
    // The countdown starts at 48000 centiseconds (08:00) and hides centiseconds, so it reads
    // mm:ss.
    time = new NGTime(NG.NGGUI.LAYOUT.LayoutLT,
                      new Rect(185,20,0,0),
                      "Game/num{0}",
                      48000,
                      -6,
                      false);
    
    cashFrame.Add(time);
  }
  
  public bool UseCount()
  {
    Debug.Log("UseCount : " + count);
    return true;
  }
  
  /// <summary>
  /// Spends one purchased unit, or returns false when none are left.
  /// </summary>
  private bool UseOilCount()
  {
    if (cashCount < 1)
      return false;
    ChangeOilCount(cashCount - 1);
    return true;
  }

  /// <summary>
  /// Updates the field, the display and PlayerPrefs together. A negative value is still stored,
  /// although NGNum refuses to display it.
  /// </summary>
  public void ChangeOilCount(int count)
  {
    cashCount = count;
    numOilCount.ChangeNumber(count);
	PlayerPrefs.SetInt("CashOilCount", count);
  }

  public void ChangeTime(int second)
  {
    // Converts seconds to the centiseconds NGTime expects.
    time.ChangeTime(second * 100);
  }
  
  public void ClickedShop(NGElement e)
  {
    MainGUI mainGui = GameObject.Find("Main Camera").GetComponent<MainGUI>();
    // The mode changes only when the named camera carries a MainGUI.
    if (mainGui != null)
      mainGui.SetMode(MainGUI.GUIMode.SHOP);
  }

  public void ChangeCount(int count)
  {
    if (count < 0)
      return;
    // Clamps to MaxCount (7 becomes 5), then lights the first count toggles and greys the rest.
    this.count = Mathf.Min(count, MaxCount);
    
    for (int i = 0 ; i < MaxCount ; i++)
    {
      if (i < this.count)
        tgOils[ i ].On();
      else 
        tgOils[ i ].Off();
    }
    PlayerPrefs.SetInt("OilCount", this.count);
  }
  
  void OnDestroy()
  {
    frame = null;
  }

  public void Start()
  {
    int lastYear = PlayerPrefs.GetInt("LastYear");
    int lastMonth = PlayerPrefs.GetInt("LastMonth");
    int lastDay = PlayerPrefs.GetInt("LastDay");
    int lastHour = PlayerPrefs.GetInt("LastHour");
    int lastMinute = PlayerPrefs.GetInt("LastMinute");
    int lastSecond = PlayerPrefs.GetInt("LastSecond");
    // GetInt returns 0 for a missing key, so a zero year means nothing was saved yet. That case
    // starts the timer now and the count full.
    if (lastYear == 0)
    {
      lastStartTime = System.DateTime.Now;
    }
    else
    {
      lastStartTime = new System.DateTime(lastYear, lastMonth, lastDay, 
                                          lastHour, lastMinute, lastSecond);
    }
    System.TimeSpan r = System.DateTime.Now - lastStartTime;
    // For example, a stored count of 1 with 400 seconds elapsed credits 2 periods, making the
    // count 3. remainTime is then 180 - 40 = 140, and the start moves forward 360 seconds so the
    // partial period carries over.
    int countTemp = (int)r.TotalSeconds / ChargeTime;
    count = Mathf.Min(PlayerPrefs.GetInt("OilCount") + countTemp, MaxCount);
    if (lastYear == 0)
      count = MaxCount;
    
    // A full count just resets the countdown to a whole period.
    remainTime = ChargeTime;
    if (count < MaxCount)
    {
      remainTime = ChargeTime - (int)r.TotalSeconds % ChargeTime;
      lastStartTime = lastStartTime.AddSeconds(ChargeTime * countTemp);
      SaveLastStartTime(lastStartTime);
      Debug.Log("lastStartTime.Minute" + lastStartTime.Minute);
      Debug.Log("lastStartTime.Second" + lastStartTime.Second);
    }
    
    // Converts the seconds left into a deadline on the real-time clock.
    realTime = remainTime + Time.realtimeSinceStartup;
    
    MakeFrame();
    ChangeCount(count);
    // Loaded after MakeFrame because the display element must exist first.
    cashCount = PlayerPrefs.GetInt("CashOilCount");
    numOilCount.ChangeNumber(cashCount);
  }

  public void Update()
  {
    if (!countTime)
      return;
    
    // The rest of the method runs only when the whole-second remainder changes, so the work
    // happens about once per second.
    if (remainTime == (int)(realTime - Time.realtimeSinceStartup))
      return;
    
    // At zero, one unit is added (ChangeCount clamps it), and a new 180-second deadline starts
    // from now and is saved.
    if (remainTime <= 0)
    {
      ChangeCount(count + 1);
      this.remainTime = ChargeTime;
      this.realTime = Time.realtimeSinceStartup + ChargeTime;
      SaveLastStartTime(System.DateTime.Now);
    }
    time.ChangeTime(remainTime * 100);
    
    // Counting stops once the count reaches MaxCount.
    if (count < MaxCount && 0 < remainTime)
    {
      countTime = true;
    }
    else
    {
      countTime = false;
    }
    // Stores the current whole-second remainder for the next frame's comparison.
    remainTime = (int)(realTime - Time.realtimeSinceStartup);
  }

  private void SaveLastStartTime(System.DateTime dateTime)
  {
    // Saved as six separate ints that Start reads back, so sub-second precision is lost.
    PlayerPrefs.SetInt("LastYear", dateTime.Year);
    PlayerPrefs.SetInt("LastMonth", dateTime.Month);
    PlayerPrefs.SetInt("LastDay", dateTime.Day);
    PlayerPrefs.SetInt("LastHour", dateTime.Hour);
    PlayerPrefs.SetInt("LastMinute", dateTime.Minute);
    PlayerPrefs.SetInt("LastSecond", dateTime.Second);
  }
}
