/*
 * Shows a month calendar of logged workout counts, plus a grid of lotus icons whose material
 * reflects the time logged for each exercise and count. The calendar fills a 6 by 7 grid of
 * SpriteText children named by row and column. It holds the month's days plus dimmed days from the
 * neighbouring months, and asks WorkoutLog for each day's count with a day-month-year string key.
 * The left and right month buttons move currentCalendarDay_ and redraw. Activation, appearance and
 * a log reset refresh the lotus grid from WorkoutLog's JSON data; reset and activation also redraw
 * the calendar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class LogViewController : MonoBehaviour
{
    ////--------------------
    ////--------------------
    #region Inspector Objects
    ////--------------------
    
    public SpriteText monthLabel;
    /// <summary>
    /// Five lotus materials, indexed 0 to 4 from the shortest duration tier to the longest in
    /// updateLotusAtPositionWithDuration.
    /// </summary>
    public Material[] materials;
    /// <summary>
    /// Lotus buttons addressed as row*5+column; rows 0 to 6 and columns 0 to 2 are used, so at
    /// least 33 entries are needed, and indices such as 3, 4, 8 and 9 are never touched.
    /// </summary>
    public UIButton[] lotuses;
    
    #endregion
    
    /// <summary>
    /// Any day inside the month being shown; drawCalendar uses only its month and year.
    /// </summary>
    private DateTime currentCalendarDay_; 
    private int currentMonth_;
    /// <summary>
    /// Month names keyed 1 to 12 for the header label; null until Start runs.
    /// </summary>
    private Dictionary<int, string> months_;
    
    public void Start()
    {
        months_ = new Dictionary<int, string>();
        months_[1] = "January";
        months_[2] = "February";
        months_[3] = "March";
        months_[4] = "April";
        months_[5] = "May";
        months_[6] = "June";
        months_[7] = "July";
        months_[8] = "August";
        months_[9] = "September";
        months_[10] = "October";
        months_[11] = "November";
        months_[12] = "December";
        
        currentMonth_ = DateTime.Today.Month;
        currentCalendarDay_ = DateTime.Today;
        drawCalendar(DateTime.Today);
    }
    
    /// <summary>
    /// Fills 42 cells in row-major order, with cell counting 0 to 41; DayOfWeek makes Sunday 0, so
    /// column 0 is Sunday. counter holds the last in-month day written and rises only when a cell
    /// gets an in-month day; cells before the first weekday or after the last day show
    /// neighbouring-month numbers at alpha 0.2.
    /// </summary>
    private void drawCalendar(DateTime today) 
    {
        monthLabel.Text = months_[today.Month] + " " + today.Year;
        
        DateTime firstDayOfCurrentMonth = new DateTime(today.Year, today.Month, 1);
        DateTime lastDayOfCurrentMonth = new DateTime(today.Year, 
                                                        today.Month, 1).AddMonths(1).AddDays(-1);

        GameObject numberContainer = gameObject.transform.FindChild("DayNumbers").gameObject;
        GameObject countContainer = gameObject.transform.FindChild("DayCounts").gameObject;
        int cell = 0;
        int counter = 0;
        string current = string.Empty;
        // Day number of the following month for the next trailing cell; starts at 1.
        int offsetCount = 1;
        
        for (int r=0; r<6; r++) {
            for (int c=0; c<7; c++) {
                // Child names are the row digit then the column digit, e.g. "25" for row 2, column
                // 5.
                string position = r.ToString() + c.ToString();
                GameObject numberTarget = numberContainer.transform.FindChild(position).gameObject;
                GameObject countTarget = countContainer.transform.FindChild(position).gameObject;
                
                if (numberTarget != null) {
                    // set the number, dim the daycount
                    Color col = countTarget.GetComponent<SpriteText>().renderer.material.color;
                    col.a = 0.5f;
                    countTarget.GetComponent<SpriteText>().Text = "*";
                    countTarget.GetComponent<SpriteText>().renderer.material.color = col;
                    
                    // Empty for cells before the first weekday (while counter is still 0) or once
                    // the last day has been written; otherwise the next day number, incrementing
                    // counter.
                    numberTarget.GetComponent<SpriteText>().Text = ((counter == 0)&&(cell<(int)firstDayOfCurrentMonth.DayOfWeek))||(counter>=lastDayOfCurrentMonth.Day)?string.Empty:(++counter).ToString();
                    
                    // first and last days highlight
                    Color orig = numberTarget.GetComponent<SpriteText>().renderer.material.color;
                    
                    // nothing there
                    if (numberTarget.GetComponent<SpriteText>().Text.Length == 0) {
                        // before the month
                        if (cell < (int)firstDayOfCurrentMonth.DayOfWeek) {
                            // Counts back from the first of the month: with the first on DayOfWeek
                            // 3, cell 0 is 3 days before it and cell 2 is 1 day before it.
                            int offset = (int)(firstDayOfCurrentMonth.DayOfWeek) - cell;
                            DateTime aDay = firstDayOfCurrentMonth.AddDays(-offset);
                            // Log key is a two-digit day, then month and year without padding, so
                            // day 5 of month 3 gives "053" followed by the year digits; all three
                            // branches build it the same way.
                            string dateKey = aDay.Day.ToString("00") + aDay.Month.ToString() + aDay.Year.ToString();
                            numberTarget.GetComponent<SpriteText>().Text = aDay.Day.ToString();
                            numberTarget.GetComponent<SpriteText>().renderer.material.color = new Color(orig.r, orig.g, orig.b, 0.2f);
                            
                            countTarget.GetComponent<SpriteText>().Text = WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString()=="0"?string.Empty:WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString();
                        } else if (counter >= lastDayOfCurrentMonth.Day) {
                            // after the month, dim it
                            numberTarget.GetComponent<SpriteText>().renderer.material.color = new Color(orig.r, orig.g, orig.b, 0.2f);
                            numberTarget.GetComponent<SpriteText>().Text = offsetCount.ToString();
                            offsetCount++;
                            
                            // after the month
                            DateTime aDay = lastDayOfCurrentMonth.AddDays(offsetCount - 1);
                            string dateKey = aDay.Day.ToString("00") + aDay.Month.ToString() + aDay.Year.ToString();
                            countTarget.GetComponent<SpriteText>().Text = WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString()=="0"?string.Empty:WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString();
                        }
                    } else {
                        
                        numberTarget.GetComponent<SpriteText>().renderer.material.color = new Color(orig.r, orig.g, orig.b, 1.0f);
                        
                        // counter was just incremented to this cell's day number, so the date is
                        // the first plus counter-1 days; counter 1 is the first itself.
                        DateTime aDay = firstDayOfCurrentMonth.AddDays(counter).AddDays(-1);
                        string dateKey = aDay.Day.ToString("00") + aDay.Month.ToString() + aDay.Year.ToString();
                        countTarget.GetComponent<SpriteText>().Text = WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString()=="0"?string.Empty:WorkoutLog.getCurrentCount(dateKey, WorkoutLog.getLogData()).ToString();

                    }
                }
                cell++;
            }
        }
        
    }

    private void didSelectMonthRight() 
    {
        // AddMonths clamps the day to the target month's length (31 into a 30-day month gives 30),
        // which has no effect here since only month and year are drawn.
        currentCalendarDay_ = currentCalendarDay_.AddMonths(1);
        drawCalendar(currentCalendarDay_);
    }

    private void didSelectMonthLeft() 
    {
        currentCalendarDay_ = currentCalendarDay_.AddMonths(-1);
        drawCalendar(currentCalendarDay_);
    }
    
    private int getDurationForExerciseAndCount(JsonData log, int ex, int count) 
    {
        try {
            // Reads key "exercise-count", e.g. exercise 10 and count 2 read "10-2"; a missing key
            // or a value that cannot be cast to int yields 0, which hides that lotus.
            return (int)log[ex.ToString() + "-" + count.ToString()];
        } catch (Exception e) {
            return 0;
        }
    }
    
    public void menuWillAppear() 
    {
        updateVisual();
    }
    
    public void panelDidBecomeActive(UIPanel panel) 
    {
        // months_ is built in Start, so the calendar is redrawn only after Start has run; the
        // lotus grid does not depend on it.
        if (months_ != null) drawCalendar(currentCalendarDay_);
        updateVisual();
    }
    
    public void didSelectReset()
    {
        WorkoutLog.resetLog();
        drawCalendar(currentCalendarDay_);
        updateVisual();
    }
    
    private void updateVisual() 
    {
        // Each of the seven exercises (1, 2, 10, 11, 12, 20, 21) fills one lotus row, and its
        // three columns read counts 2, 3 and 4.
        JsonData log = WorkoutLog.getLogData();
        
        // i : 1 - Sitting and Breathing
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(0, i, getDurationForExerciseAndCount(log, 1, i+2));
        }
        // i : 2 - Sitting with Adhaka Padmasana
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(1, i, getDurationForExerciseAndCount(log, 2, i+2));
        }
        // i : 10 - Warriors Myth
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(2, i, getDurationForExerciseAndCount(log, 10, i+2));
        }
        // i : 11
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(3, i, getDurationForExerciseAndCount(log, 11, i+2));
        }
        // i : 12
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(4, i, getDurationForExerciseAndCount(log, 12, i+2));
        }
        // i : 20 - Morning ART Flow 
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(5, i, getDurationForExerciseAndCount(log, 20, i+2));
        }
        // i : 21 - Evening ART Flow
        for (int i=0; i<3; i++) {
            updateLotusAtPositionWithDuration(6, i, getDurationForExerciseAndCount(log, 21, i+2));
        }
    }
    
    private void updateLotusAtPositionWithDuration(int r, int c, float duration) 
    {
        // Non-positive durations hide the lotus. The tier limits are 1800, 3600, 10800 and 28800:
        // e.g. 4000 is above 3600 and at most 10800, so materials[2] is used.
        lotuses[r*5+c].renderer.enabled =  duration>0?true:false;
        
        if (duration > 0) {
            Debug.Log(r*5+c + " = " + duration);
            if (duration > 0 && duration <= (30*60)) {
                lotuses[r*5+c].renderer.material = materials[0];
            } else if (duration > (30*60) && duration <= (60*60)) {
                lotuses[r*5+c].renderer.material = materials[1];
            } else if (duration > (60*60) && duration <= (3*60*60)) {
                lotuses[r*5+c].renderer.material = materials[2];
            } else if (duration > (3*60*60) && duration <= (8*60*60)) {
                lotuses[r*5+c].renderer.material = materials[3];
            } else if (duration > (8*60*60)) {
                lotuses[r*5+c].renderer.material = materials[4];
            } 
        }
    }
    
    
}
