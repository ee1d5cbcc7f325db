/*
 * Builds, caches and stores breathing and yoga workout sessions through one shared instance. Stock
 * ratio sessions and the custom list are created lazily by init, which the list getters,
 * stockYogaSession and getLastPerformedSession trigger on first use. createNewSession,
 * deleteCustomSessionAtIndex and persistCustomSessions read customSessions_ directly, so one of
 * those calls must come first. Sessions are assembled either from a Hashtable in sessionWithHash
 * or from per-pose ratios in createYogaExercise. Custom sessions round-trip through JSON:
 * persistCustomSessions hands them to UserOptionsManager, and initCustomSessions rebuilds them
 * from the PlayerPrefs key customSessions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkoutSessionLibrary
{
	// Singleton implementation
	private static readonly WorkoutSessionLibrary _sharedInstance = new WorkoutSessionLibrary();
	
	// Singleton initialization
	private bool initialized_;
	
    /// <summary>
    /// The static readonly field is created once at type initialization, so every caller shares the
    /// same cached lists and custom sessions.
    /// </summary>
    public static WorkoutSessionLibrary sharedManager
    {
        get { return _sharedInstance; }
    }
	
	/// <summary>
	/// Returns a freshly built yoga session for a difficulty, with each exercise's name switched to
	/// or from its beginner form by the matching entry of mode.
	/// </summary>
	public WorkoutSession sessionWithDifficultyAndExerciseMode(int diff, int [] mode)
	{
		WorkoutSession session = null;
		// Any diff other than 0, 1 or 2 leaves session null, and null is returned. Each call
		// builds new objects, so the renaming below never alters a cached session.
		switch (diff)
		{
			case 0 :
                session = createStockYogaEasySession();
                break;		
			case 1 :
                session = createStockYogaMediumSession();
                break;		
			case 2 :
                session = createStockYogaHardSession();
                break;		
		}
		
		if (session != null)
		{
			int i = 0;
			foreach (WorkoutExercise ex in session.exercises)
			{
				string excName = ex.name;
				// The prefix is stripped first so that the check below can re-add it exactly once,
				// whatever the incoming name.
				if (excName.StartsWith("beg_")) {
					excName = excName.Substring(4);
				}
				
				// mode is matched to exercises by position, and only 0 means beginner. With mode
				// {0, 1}, squat becomes beg_squat, leg_lift stays leg_lift, and every later
				// exercise keeps its plain name because mode has no entry for it.
				if (mode.Length > i && mode[i] == 0) {
					excName = "beg_" + excName;	
				}
				
				ex.name = excName;
				i++;
			}			
		}
		
		return session;
	}

	// Editorial: Since Continue starts a new session of Yoga, I've decided to remove the need
	// to store the last session we've worked on. 
    public WorkoutSession getLastPerformedSession()
    {
        // Make sure we are initialized
        if ( !initialized_ )
            init();

           
        // Difficulty and per-exercise modes come from the saved user options, so this rebuilds a
        // session rather than returning a stored one.
        return sessionWithDifficultyAndExerciseMode(UserOptionsManager.sharedManager.breathingDifficulty, UserOptionsManager.sharedManager.exerciseModes);

    }

    /// <summary>
    /// The three stock lists are filled by initStockSessions. Their order matters because callers
    /// can index them by position.
    /// </summary>
    private List<WorkoutSession> stockBeginnerSessions_;
    private List<WorkoutSession> stockIntermediateSessions_;
    private List<WorkoutSession> stockAdvancedSessions_;
    private WorkoutSession       stockYogaBeginnerEasySession_;
    private WorkoutSession       stockYogaBeginnerMediumSession_;
    private WorkoutSession       stockYogaBeginnerHardSession_;
    private WorkoutSession       stockYogaEasySession_;
    private WorkoutSession       stockYogaMediumSession_;
    private WorkoutSession       stockYogaHardSession_;
    /// <summary>
    /// This live list is returned by customSessions() and deleteCustomSessionAtIndex. It stays null
    /// until initCustomSessions runs.
    /// </summary>
    private List<WorkoutSession> customSessions_;

	/// <summary>
	/// Creates a custom session with one exercise of inhale 2 and exhale 3. sessionWithHash makes
	/// each step's duration equal to its ratio, so those steps last 2 and 3. The session is
	/// appended and saved at once.
	/// </summary>
	public WorkoutSession createNewSession(string name)
	{
        WorkoutSession workoutSession = sessionWithHash(iTween.Hash("stock",        false
                                                                    , "name",       name
                                                                    , "scratch_name", name
                                                                    , "inhale",     2
                                                                    , "exhale",     3
                                                                    ));

		customSessions_.Add (workoutSession);
        // Saving serializes the whole custom list again, including the new session.
        persistCustomSessions();

		return workoutSession;
	}

	/// <summary>
	/// Indices at or past Count are ignored and nothing is saved. A negative idx reaches RemoveAt,
	/// which throws ArgumentOutOfRangeException.
	/// </summary>
	public List<WorkoutSession> deleteCustomSessionAtIndex(int idx)
	{
        if (idx < customSessions_.Count)
        {
            customSessions_.RemoveAt(idx);
            persistCustomSessions();
        }

        // The caller gets the cached list itself, not a copy, so later changes to either are
        // shared.
        return customSessions_;
	}

    private WorkoutSession courseSessionFromUserOptions()
    {
        WorkoutSession workoutSession = null;
        if (UserOptionsManager.sharedManager.workoutLevel < 3)
        {
            if (UserOptionsManager.sharedManager.workoutLevel == 0)
            {
                workoutSession = stockBeginnerSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
            }
            else if (UserOptionsManager.sharedManager.workoutLevel == 1)
            {
                workoutSession = stockIntermediateSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
            }
            else if (UserOptionsManager.sharedManager.workoutLevel == 2)
            {
                workoutSession = stockAdvancedSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
            }
        }

        return workoutSession;
    }

	public void updateDifficultyForYogaSession(WorkoutSession session, int difficulty)
	{
	}

    /// <summary>
    /// Returns the cached easy yoga session built by initStockSessions, so every caller gets the
    /// same instance.
    /// </summary>
    public WorkoutSession stockYogaSession()
    {
		// Make sure we are initialized
		if (!initialized_)
		    init();

		return stockYogaEasySession_;
    }

    /// <summary>
    /// Builds a session holding exactly one exercise. Its steps come from the optional inhale,
    /// inhaleretain, exhale and exhaleretain ratio keys and are always added in that order,
    /// whatever order the hash lists them in.
    /// </summary>
    public WorkoutSession sessionWithHash(Hashtable info)
    {
        WorkoutSession session          = new WorkoutSession();
                       // "name" is required. A missing key gives null from the Hashtable, and
                       // ToString on it throws.
                       session.name     = info["name"].ToString();
        if (info.ContainsKey("scratch_name"))
        {
            session.scratchName = info["scratch_name"].ToString();
        }

        // "stock" and "stock-id" are unboxed directly, so they must hold a bool and an int. A
        // boxed long or string would throw InvalidCastException.
        if (info.ContainsKey("stock") && (bool)info["stock"])
        {
            session.isStock = true;
            
            if (info.ContainsKey("stock-id"))
            {
                session.stockId = (int)info["stock-id"];
            }
        }

        // The single exercise runs once, with selectedDuration 1 and no pause.
        WorkoutExercise exercise = new WorkoutExercise();
                        exercise.name       = string.Empty;
                        exercise.repetitions = 1;
                        exercise.selectedDuration = 1;
                        exercise.pauseDuration = 0;
		
		// Each step's duration equals its ratio. For "1 : 1 : 2" this gives inhale 1, inhale
		// retain 1 and exhale 2.
		if(info.ContainsKey("inhale"))
        {
            exercise.steps.Add(new InhaleActivity("inhale", 1 * (int)info["inhale"], (int)info["inhale"]));
		}

        if(info.ContainsKey("inhaleretain"))
        {
            exercise.steps.Add(new InhaleRetainActivity("inhale retain", 1 * (int)info["inhaleretain"], (int)info["inhaleretain"]));
		}

        if(info.ContainsKey("exhale"))
        {
            exercise.steps.Add(new ExhaleActivity("exhale", 1 * (int)info["exhale"], (int)info["exhale"]));
		}

        if(info.ContainsKey("exhaleretain"))
        {
            exercise.steps.Add(new ExhaleRetainActivity("exhale retain", 1 * (int)info["exhaleretain"], (int)info["exhaleretain"]));
		}

        session.exercises.Add(exercise);
		
        return session;
    }

    /// <summary>
    /// The flag is set only after both builders finish. If either throws, the next guarded getter
    /// runs init again.
    /// </summary>
    private void init()
    {
        initCustomSessions();
        initStockSessions();

        initialized_ = true;
    }
	
	/// <summary>
	/// Converts every custom session into Hashtables and ArrayLists so LitJson can write them as a
	/// JSON array. initCustomSessions reads back the same key names.
	/// </summary>
	public void persistCustomSessions()
	{
	    ArrayList sessionList = new ArrayList();
        for (int j = 0; j < customSessions_.Count; j++)
        {
            Hashtable sessionHash = new Hashtable();
            sessionHash.Add("name", customSessions_[j].name);
            sessionHash.Add("scratch_name", customSessions_[j].scratchName);
            
            ArrayList exerciseList = new ArrayList();
            for (int k = 0; k < customSessions_[j].exercises.Count; k++)
            {
                Hashtable exerciseHash = new Hashtable();
                exerciseHash.Add("name", string.Empty);
                // The casts truncate, so a selectedDuration of 1.5 is saved as 1. Repetitions,
                // pre- and post-exercise durations and step durations are not saved.
                exerciseHash.Add("selectedduration", (int)customSessions_[j].exercises[k].selectedDuration);
                exerciseHash.Add("pauseduration", (int)customSessions_[j].exercises[k].pauseDuration);
                
                for (int l = 0; l < customSessions_[j].exercises[k].steps.Count; l++)
                {
                    if (customSessions_[j].exercises[k].steps[l] is InhaleActivity)
                    {
                        // Only one ratio per step type is kept for each exercise. If an exercise
                        // has two inhale steps, the later one overwrites the earlier.
                        exerciseHash["inhale"] = customSessions_[j].exercises[k].steps[l].ratio;
                    }
                    
                    if (customSessions_[j].exercises[k].steps[l] is InhaleRetainActivity)
                    {
                        exerciseHash["inhaleretain"] = customSessions_[j].exercises[k].steps[l].ratio;
                    }
                
                    if (customSessions_[j].exercises[k].steps[l] is ExhaleActivity)
                    {
                        exerciseHash["exhale"] = customSessions_[j].exercises[k].steps[l].ratio;
                    }

                    if (customSessions_[j].exercises[k].steps[l] is ExhaleRetainActivity)
                    {
                        exerciseHash["exhaleretain"] = customSessions_[j].exercises[k].steps[l].ratio;
                    }
                }
                
                exerciseList.Add(exerciseHash);
            }
            
            sessionHash.Add("exercises", exerciseList);
            sessionList.Add(sessionHash);
        }
        
        // The JSON text is handed to UserOptionsManager rather than written here.
        string strJson = LitJson.JsonMapper.ToJson(sessionList);
        UserOptionsManager.sharedManager.customSessions = strJson;
    }
	
	/// <summary>
	/// Turns any exception from the key lookup into null, so callers can test for an absent key
	/// with a null check.
	/// </summary>
	private LitJson.JsonData helper_getAttribute(LitJson.JsonData inp, string key)
	{
		LitJson.JsonData retVal = null;
		try {
			retVal = inp[key];
		} catch (System.Exception) {
			
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Borrows sessionWithHash to build an exercise with inhale 2 and exhale 2, then appends that
	/// exercise to sess. The change is not saved here.
	/// </summary>
	public void addExerciseToSession(WorkoutSession sess)
	{
		WorkoutSession newEx = sessionWithHash (iTween.Hash ("name", "",
				                                             "inhale", 2,
		                                                     "exhale", 2
		                                                     ));
		

        // The temporary session always holds exactly one exercise, so index 0 is its only
        // exercise.
        sess.exercises.Add (newEx.exercises [0]);
	}
	
	/// <summary>
	/// Rebuilds customSessions_ from stored JSON. When nothing is stored, it seeds the list with
	/// one easy stock yoga session, which is not saved until persistCustomSessions runs.
	/// </summary>
	public void initCustomSessions()
	{
        customSessions_ = new List<WorkoutSession>();

        string strSessionData = PlayerPrefs.GetString("customSessions", string.Empty);
        if (strSessionData.Length == 0)
        {
			customSessions_.Add(createStockYogaEasySession());
        }
        else
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(strSessionData);
            // An empty stored array also gets the seed session. The loop below then runs zero
            // times.
            if (jsonData.Count == 0)
            {
                customSessions_.Add(createStockYogaEasySession());
            }

            for (int j = 0; j < jsonData.Count; j++)
            {
                WorkoutSession ss = new WorkoutSession();
                ss.name = (string)jsonData[j]["name"];
				ss.scratchName = (string)jsonData[j]["scratch_name"];
                
                for (int k = 0; k < jsonData[j]["exercises"].Count; k++)
                {
                    WorkoutExercise ex = new WorkoutExercise();
                    // Stored exercise names are ignored and replaced by position, so the second
                    // exercise loads as "Pattern 2".
                    ex.name = "Pattern " + (k+1);
                    ex.selectedDuration = 1f;
                    ex.pauseDuration = 0f;
                    
                    if (helper_getAttribute(jsonData[j]["exercises"][k], "inhale") != null)
                    {
                        ex.steps.Add(new InhaleActivity( "inhale", 1, (int)jsonData[j]["exercises"][k]["inhale"]));
                    }

                    if (helper_getAttribute(jsonData[j]["exercises"][k], "inhaleretain") != null)
                    {
                        ex.steps.Add(new InhaleRetainActivity("inhale retain", 1, (int)jsonData[j]["exercises"][k]["inhaleretain"]));
                    }

                    if (helper_getAttribute(jsonData[j]["exercises"][k], "exhale") != null)
                    {
                        ex.steps.Add(new ExhaleActivity("exhale", 1, (int)jsonData[j]["exercises"][k]["exhale"]));
                    }
                    
                    if (helper_getAttribute(jsonData[j]["exercises"][k], "exhaleretain") != null)
                    {
                        ex.steps.Add(new ExhaleRetainActivity("exhale retain", 1, (int)jsonData[j]["exercises"][k]["exhaleretain"]));
                    }
                    
                    if (helper_getAttribute(jsonData[j]["exercises"][k], "selectedduration") != null)
                    {
                        ex.selectedDuration = (int)jsonData[j]["exercises"][k]["selectedduration"];
                    }

                    if (helper_getAttribute(jsonData[j]["exercises"][k], "pauseduration") != null)
                    {
                        ex.pauseDuration = (int)jsonData[j]["exercises"][k]["pauseduration"];
                    }
            
                    // Durations are not stored. They are recomputed as ratio times 1.25, so a
                    // stored exhale ratio of 2 becomes 2.5.
                    for (int s = 0; s < ex.steps.Count; s++)
                    {
                        ex.steps[s].duration = ex.steps[s].ratio * 1.25f;
                    }   

                    ex.repetitions = 1;
                    ss.exercises.Add(ex);
                }
                
                customSessions_.Add(ss);
		    }
        }		
	}

    /// <summary>
    /// Fills the stock lists with fixed ratio patterns: two beginner, three intermediate and two
    /// advanced. The stock ids are 1–2, 10–12 and 20–21, and each name spells out the pattern's
    /// ratios.
    /// </summary>
    public void initStockSessions()
    {
        stockBeginnerSessions_      = new List<WorkoutSession>();
        stockIntermediateSessions_  = new List<WorkoutSession>();
        stockAdvancedSessions_      = new List<WorkoutSession>();
        // Building the easy yoga session here requires the Application object to exist when init
        // first runs.
        stockYogaEasySession_       = createStockYogaEasySession();

        stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash( "stock",     true
                                                               , "stock-id",  1
                                                               , "name",      "1 : 2"
                                                               , "inhale",    1
                                                               , "exhale",    2
                                                                )));

        stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash( "stock",     true
                                                               , "stock-id",  2
                                                               , "name",      "1 : 1 : 2"
                                                               , "inhale",    1
                                                               , "inhaleretain",     1
                                                               , "exhale",    2
                                                                )));

        stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock",     true
                                                                 , "stock-id",  10
                                                                 , "name",      "1 : 2 : 2"
                                                                 , "inhale",    1
                                                                 , "inhaleretain", 2
                                                                 , "exhale",    2
                                                                )));

        stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock",     true
                                                                  , "stock-id",  11
                                                                  , "name",      "1 : 3 : 2"
                                                                  , "inhale",    1
                                                                  , "inhaleretain",     3
                                                                  , "exhale",    2
                                                                )));

        stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock",     true
                                                                  , "stock-id",  12
                                                                 , "name",      "1 : 4 : 2"
                                                                 , "inhale",    1
                                                                 , "inhaleretain",     4
                                                                 , "exhale",    2
                                                                )));

        stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash("stock",     true
                                                              , "stock-id",  20
                                                              , "name",      "1 : 3 : 2 : 1"
                                                              , "inhale",    1
                                                              , "inhaleretain",     3
                                                              , "exhale",    2
                                                              , "exhaleretain",     1
                                                              )));

        stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash("stock",     true
                                                              , "stock-id",  21
                                                              , "name",      "1 : 4 : 2 : 1"
                                                              , "inhale",    1
                                                              , "inhaleretain",     4
                                                              , "exhale",    2
                                                              , "exhaleretain",     1
                                                              )));
    }

    private WorkoutExercise createDelayExercise(string name, float duration)
    {
        WorkoutExercise exercise = new WorkoutExercise();
        exercise.name           = name;
        exercise.repetitions    = 1;
        exercise.steps.Add(new DelayTransitionStep(duration) );

        return exercise;        
    }

    /// <summary>
    /// Builds one pose exercise. For each phase it adds a step for every nonzero ratio, in the
    /// order inhale, retain, exhale, suspend, each lasting 1.25 times its ratio.
    /// </summary>
    private WorkoutExercise createYogaExercise(string name, int reps, int phasesPerRep, float preExerciseDuration, float postExerciseDuration, int inhaleRatio, int retainRatio, int exhaleRatio, int suspendRatio)
    {
        int i = 0;
        WorkoutExercise exercise = new WorkoutExercise();
        exercise.name           = name;
        exercise.repetitions    = reps;
        exercise.preExerciseDuration   = preExerciseDuration;
        exercise.postExerciseDuration  = postExerciseDuration;
        
        // Step names carry the phase number. Triangle in the easy session has 2 phases with ratios
        // 3, 0, 4, 0, giving inhale1 3.75, exhale1 5, inhale2 3.75 and exhale2 5.
        for (;i < phasesPerRep; i++)
        {
            if (inhaleRatio > 0) {
                exercise.steps.Add(new InhaleActivity( "inhale" + (i+1), 1.25f*inhaleRatio, inhaleRatio ));
            }
            
            if (retainRatio > 0) {
                exercise.steps.Add(new InhaleRetainActivity( "inhaleretain" + (i+1), 1.25f*retainRatio, retainRatio ));
            }
            
            if (exhaleRatio > 0) {
                exercise.steps.Add(new ExhaleActivity( "exhale" + (i+1), 1.25f*exhaleRatio, exhaleRatio ));
            }

            if (suspendRatio > 0) {
                exercise.steps.Add(new ExhaleRetainActivity( "exhaleretain" + (i+1), 1.25f*suspendRatio, suspendRatio ));
            }            
        }
        
        // If every ratio is zero, or phasesPerRep is zero, a zero-length delay step is added so
        // the exercise still has one step.
        if (exercise.steps.Count == 0) {
            exercise.steps.Add(new DelayTransitionStep(0 ) );            
        }
        
        return exercise;
    }

    /// <summary>
    /// Seven poses, each repeated 6 times, with inhale and exhale only. The application's
    /// exerciseDelay is added to every pose's post-exercise time except the last one, floor_twist.
    /// </summary>
    private WorkoutSession createStockYogaEasySession()
    {		
		int reps = 6;
		// GameObject.Find returns null when no object named Application exists, and GetComponent
		// would then throw.
		float preDelay = GameObject.Find("Application").GetComponent<ApplicationController>().exerciseDelay;
		
        WorkoutSession session = new WorkoutSession();
        session.name = "Stock Yoga";
        session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("squat", reps, 1,  2.5f, 5.0f+preDelay, 3, 0, 3, 0) );		
		session.exercises.Add(createYogaExercise("leg_lift", reps, 1, 8f, 8f+preDelay, 3, 0, 3, 0) );		
		session.exercises.Add(createYogaExercise("triangle", reps, 2,  2f, 4.0f+preDelay, 3, 0, 4, 0) );		
		session.exercises.Add(createYogaExercise("downward_dog", reps, 1, 4f, 4f+preDelay, 4, 0, 4, 0) );		
        session.exercises.Add(createYogaExercise("bridge", reps, 1, 5f, 8f+preDelay, 4, 0, 4, 0) );		
        session.exercises.Add(createYogaExercise("forward_bend", reps, 1, 3f, 5f+preDelay, 4, 0, 4, 0) );
        session.exercises.Add(createYogaExercise("floor_twist", reps, 2, 5f, 10f, 3, 0, 4, 0) );		
	    return session;
    }

    /// <summary>
    /// Same poses and reps as the easy session, with an inhale-retain phase added and no
    /// application delay.
    /// </summary>
    private WorkoutSession createStockYogaMediumSession()
    {
		int reps = 6;
		WorkoutSession session = new WorkoutSession();
        session.name = "Stock Yoga";
        session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("squat", reps, 1, 2.5f, 5f, 4, 2, 4, 0) );		
		session.exercises.Add(createYogaExercise("leg_lift", reps, 1, 8f, 8f, 4, 2, 5, 0) );		
		session.exercises.Add(createYogaExercise("triangle", reps, 2, 2f, 4f, 4, 3, 6, 0) );		
		session.exercises.Add(createYogaExercise("downward_dog", reps, 1, 4f, 4f, 4, 2, 4, 0) );		
        session.exercises.Add(createYogaExercise("bridge", reps, 1, 5f, 8f, 4, 3, 5, 0) );		
        session.exercises.Add(createYogaExercise("forward_bend", reps, 1, 3f, 5f, 4, 2, 6, 0) );
        session.exercises.Add(createYogaExercise("floor_twist", reps, 2, 5f, 8f, 4, 2, 4, 0) );		
		return session;
    }

    /// <summary>
    /// Seven reps and a suspend ratio of 2 add an exhale-retain step to every phase on top of the
    /// medium pattern.
    /// </summary>
    private WorkoutSession createStockYogaHardSession()
    {
		int reps = 7;
		WorkoutSession session = new WorkoutSession();
        session.name = "Stock Yoga";
        session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("squat", reps, 1, 2.5f, 5f, 4, 2, 4, 2) );		
		session.exercises.Add(createYogaExercise("leg_lift", reps, 1, 8f, 8f, 4, 2, 5, 2) );		
		session.exercises.Add(createYogaExercise("triangle", reps, 2, 2f, 4f, 4, 3, 6, 2) );		
		session.exercises.Add(createYogaExercise("downward_dog", reps, 1, 4f, 4f, 4, 2, 4, 2) );		
        session.exercises.Add(createYogaExercise("bridge", reps, 1, 5f, 8f, 4, 3, 5, 2) );		
        session.exercises.Add(createYogaExercise("forward_bend", reps, 1, 3f, 5f, 4, 2, 6, 2) );
        session.exercises.Add(createYogaExercise("floor_twist", reps, 2, 5f, 8f, 4, 2, 4, 2) );	
        return session;
    }

    /// <summary>
    /// This getter and the three below initialize on first use and return the live cached list, so
    /// changes a caller makes persist for later callers.
    /// </summary>
    public List<WorkoutSession> stockBeginnerSessions()
    {
        // Make sure we are initialized
        if ( !initialized_ )
            init();

        return stockBeginnerSessions_;
    }

	public List<WorkoutSession> stockIntermediateSessions()
	{
        // Make sure we are initialized
        if ( !initialized_ )
            init();

        return stockIntermediateSessions_;
    }

	public List<WorkoutSession> stockAdvancedSessions()
	{
        // Make sure we are initialized
        if ( !initialized_ )
            init();

        return stockAdvancedSessions_;
    }
	
	public List<WorkoutSession> customSessions()
	{
        // Make sure we are initialized
        if ( !initialized_ )
            init();

        return customSessions_;
    }
	
	public WorkoutSession stockSessionByName(string name)
	{
        return null;
    }
}
