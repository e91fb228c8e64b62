/*
 * Moves one landed colonist across a planet surface and shows its speech bubble. Awake randomizes
 * size, walking direction, speed and move time. SetOnSurface then snaps the colonist onto the
 * ground with a downward raycast and, when passed true, arms FixedUpdate to walk it for about
 * m_moveTime seconds, re-snapping to the "Mars" layer each step. Separately, Update asks the
 * shared IngamePlanet every 0.2 s whether this colonist is inside the speech area.
 * MakeSpeechBubble runs a coroutine that shows a random line chosen by the current planet's origin
 * and reports back to IngamePlanet when the clip ends.
 */
using UnityEngine;

public class PeopleOnPlanet : MonoBehaviour {
	/// <summary>
	/// Set only by SetOnSurface; while it is false, FixedUpdate leaves the colonist where it is.
	/// </summary>
	private bool m_justLanded;

	/// <summary>
	/// Walking direction from Awake: x in -1..1, z in -2..-0.2, and y left at 0. It is not
	/// normalized, so the real pace grows with its length; for example (1, 0, -2) moves about 2.24
	/// times m_speed.
	/// </summary>
	private Vector3 m_dir;
	private float m_speed;
	/// <summary>
	/// m_origSpeed keeps the speed drawn in Awake, and m_multipliedSpeed is six times that value
	/// for the start of the walk.
	/// </summary>
	private float m_origSpeed;
	private float m_multipliedSpeed;
	/// <summary>
	/// Walking duration in seconds; FixedUpdate divides each step's time by it, so m_timer runs
	/// from 0 to 1 over this span.
	/// </summary>
	private float m_moveTime;
	private float m_timer;
	/// <summary>
	/// Limits the surface-normal tilt in FixedUpdate to the first successful ground hit.
	/// </summary>
	private bool m_rotated;

	/// <summary>
	/// Assigned in the inspector; SpeechBubbleSequence switches the bubble object on and off.
	/// </summary>
	public Animation m_speechBubble;
	public AnimationClip m_speechBubbleClip;
	public TextMesh m_text;

	/// <summary>
	/// Seconds since the last speech-area check in Update.
	/// </summary>
	private float m_checkAreaTimer;

	/// <summary>
	/// Line pool used when the current planet's origin is Earth.
	/// </summary>
	private string[] m_speechBubbleTextsMars = new string[] {
		"Never go close to\na rocket engine when\nit's running.",
		"The air sure feels\nthin here... HELMET!",
		"How do I get back?\nCan we have an update\nin the game?",
		"My poop froze to\nspace diapers.",
		"An atmosphere would\nbe nice. And water.",
		"Quite hot in here.\nOh, it's just fever.\nDoctor!",
		"The acid fog makes\nmy butt burn.",
		"I was promised a\njacuzzi. What? We are\nWHERE?!",
		"I wish I brought\nmy winter jacket.",
		"Where is Curiousity?!",
		"No aliens found yet.\nDrake, fix your\ncalculations!",
		"Why did I come here?",
		"The Earth looks so\nsmall. Like a spec\nof dust.",
		"We have to science\nthe sh*t out of this!",
		"I miss my kids...",
		"When is the\nbreakfast served\nhere?",
		"When will Elon come?",
		"Fear our herbalism\npowers, Mars!",
		"In your nose,\nNeil Armstrong.",
		"Do we have a\n4-years-plan to\nsurvive?",
		"I can hear my\nown heartbeat.",
		"You watch us.\nCan you help?",
		"Art is the tree of\nlife. Science is the\ntree of death.",
		"Somewhere, something\nincredible is waiting\nto be known.",
		"Look I found\nmokedigomon! cp 4000.",
		"I'd rather be a\nrising ape than a\nfalling mushroom.",
		"When in doubt,\ngo to mars.",
		"Open your eyes\nand then open your\neyes again.",
		"Do we have to\nstay here for\n100 months?",
		"Please play me the\n1st Movement of\nElgar's Cello Concerto!",
		"Manchester by\nthe Mars.",
		"I can't be a\nguardian to all\nthese people!",
		"Max R. Can you\nmake a song to\nour arrival?",
		"This is my\ndestiny!",
		"Great are the stars,\nand man is of no\naccount to them.",
		"I can see matrix\nof storms and stars.",
		"Let's hope Last\nMen are not the\nmen they were.",
		"I've just picked up a\nfault unit. It's going to\ngo 100% failure.",
		"Open the pod bay\ndoors, I want\nback!",
		"We are teetering\nat the edge of\na catastrophe.",
		"Hey! I found\na hatch!",
		"I can sing Daisy\nwhile we are here.",
		"I am completely\noperational and\nfunctioning perfectly.",
		"I'm afraid. I'm\nafraid, my mind is\ngoing. I can feel it.",
		"A month ago,\nintelligent life on\nEarth was discovered.",
		"That's why we\nare here.",
		"Can you see?\nIt’s full of stars.",
		"The thing is hollow\nand it goes on\nforever.",
		"I wish to make\nan apple pie from\nscratch.",
		"The cosmos is within\nus. We are made\nof star-stuff.",
		"Vastness of space\nand the immensity\nof time, finally here.",
		"The visions we\noffer our children\nshape the future.",
		"There's nothin' here.\nThere's nothin' here.\nYou can't see it.",
		"Love your kids,\nI left mine on\nEarth.",
		"You be good.\nSee you tomorrow.\nI love you.",
		"Oh, do not cry.\nBe good children.",
		"Well, this is\ncertainly a pleasant\nsurprise.",
		"Curtain! Fast music!\nLight! Ready for the\nlast finale!",
		"Who used\nMonopropellant\nhydrazine for fuel?!",
		"Telemetry data coming\nin via HGA, X-Band.",
		"EM-3 roger,\nlanding good.",
		"MTV worked fine.\nLanding was rough,\nthough.",
		"TLI approximated\nHohmann transfer bit\nlate.",
		"TMI Burn green.\nJust like MAVEN.",
		"Deterioration of\natmosphere increased.",
		"MAG measures heavy\nsolar winds.",
		"SEP informs lots of\nebergatic particles.",
		"SWEA data link up.\nAll green.",
		"Just as SHARAD probed.\nThere is something here!",
		"Chlorite minerals!\nI found them.",
		"SDST transponder\nbeacon tone OK.",
		"Differential one-way\nranging for X-band\nnot functioning.",
		"We landed on\nPlanum Boreum?",
		"Verified annuar\ncloud to be a\ndoughnut.",
		"Verying the Abalos\nUndae erosion.",
		"I can see the\nkatabatic spiraling,\nit's beautiful!",
		"Now towards\nChasma Australe!",
		"One geyser on\nDark dune spotted\n50km from here.",
		"The message from\nHD164595 is real!\nI can see them!",
		"H C N O P 1 6 7 8 15",
		"Pyrimidine and purine\ndegradation started...",
		"This is an\ninteresting place to be.\nI recommend it.",
		"Failure is an\noption here.",
		"I can now Die\non Mars, just not\non impact.",
		"We are waiting you\nhere. Come say hello.",
		"Now I can wake\nup and be excited\nabout the future!",
		"Humanity's position\non this planet\ndepend now on us.",
		"This is the chance\nto fulfill a dream.",
		"Now off to make\nlife multi-planetary.",
		"Starting\nterraforming stage\none.",
		"Hey! Found a box.\nIt has a question\nmark on it!",
		"One man writes a\nnovel. One man goes\nto Mars.",
		"Not many joys in\nlife that can equal the\nfeeling of being here.",
		"Adventures of\nimagination tend to\nupset those without.",
		"Hi, I'm Wark Matney\nand I'm still alive.",
		"Inside an old person\nis a kid wondering\nwhat happened.",
		"Fair conclusion to\nthis brief music\nthat is man.",
		"Hello, Mars.",
		"Still no Elon?\nHuh...",
		"I was told\nthere'd be candy...",
		"Then came\nthe night of the\nfirst falling star.",
		"Almost before we\nknew it, we had\nleft the ground.",
		"Shining crescent\nfar beneath the\nflying vessel.",
		"The face of the\nmoon seems to be\nin shadow.",
		"I stare through\nthe window at\nthe stars.",
		"The sky is\ncloudless and of\na deep dark blue.",
		"The spectacle\nbefore us was\nindeed sublime.",
		"Time is an\nillusion. Lunchtime\ndoubly so.",
		"Those who believe\nin telekinetics,\nraise my hand.",
		"When you die,\nlife passes your eyes.\nIt's called living.",
		"I am only a puppet.\nBut you don't realize\nthat you are.",
		"I hoped for nothing.\nAnd yet I lived in\nexpectation.",
		"I think the first\njourney to Mars\nwas very dangerous.",
		"The risk of\nfatality was\nvery high.",
		"Most inspiring\nthing that I can\npossibly imagine.",
		"Life is more\nthan just solving\nproblems every day.",
		"Wake up and be\nexcited about the\nfuture.",
	};
	/// <summary>
	/// Line pool used when the current planet's origin is Mars.
	/// </summary>
	private string[] m_speechBubbleTextsEuropa = new string[] {
		"Colder than\nRovaniemi.\nI feel home.",
		"I want to go\ndive AND I CAN!",
		"HEY! Update was\npromised to get\nback to earth.",
		"My poop\nfroze again.",
		"Water! Nice!\nOne to go.",
		"Doctor suggested\nocean air.",
		"I miss the\nacid fog.",
		"Aaah planet\nsize pool.",
		"I wish I brought\nmy scuba gear.",
		"Where\nare we?",
		"Now we hunt\nthose aliens.\nThey are below.",
		"I came here\nfor a reason.",
		"Cannot see my\nhome planet\nanymore.",
		"We cannot science\nour way out of here.",
		"I miss my wife.",
		"Let's go fishing.",
		"ELOOOOONN!!!",
		"Fear our fishnets,\nyou alien fish.",
		"Hi, still alive.\nMe Wark.",
		"NASA for the win!",
		"Do we have 5 minute\nplan to survive?",
		"I cannot see!",
		"Help!",
		"Lives in eternity's\nsun rise.",
		"We are butterflies\nwho live for a day\nand think it's forever.",
		"I play Space\nFrontier while waiting...",
		"So much universe,\nand so little time.",
		"Time is a drug.\nToo much of it\nkills you.",
		"You faded away\nbut not your memory.",
		"I had no doubt.\nI came here.",
		"Never resist a\nperfect moment.",
		"It's like the Legend\nof the Grand Inquisitor.",
		"Jacqueline,\nyou made it!",
		"Adagio Per Archi\nE Organo in\nSol Minore",
		"I can and I will.",
		"It's like Max\nin November.",
		"This was\nmy destiny.",
		"Man himself,\nat the very least,\nis music.",
		"Eternally a beauty\nin the eternal\nform of things.",
		"Very strange\nclouds in horizon.",
		"They were\nlast Men.",
		"I have just picked\nup a fault in the\nA-35 unit.",
		"Open the pod\nbay doors,\nplease!",
		"This is our\nnew hope!",
		"Locke. I was a\nphilosopher, too.",
		"My mind is going.\nThere is no question\nabout it.",
		"I've made some\nvery poor decisions\nrecently.",
		"Daisy, daisy.",
		"Energy the Chemical\nDisequilibrium.",
		"Why?",
		"Landing was\ncertainly solid enough.",
		"Just a minute\n-\nThis is odd...",
		"Now I must first\ncreate the universe.",
		"That's home.\nThat's us.",
		"It is my joy to\nshare a moon\nwith you.",
		"Dreams are maps.",
		"I'm... a blank\ncanvas.",
		"Love your kids.\nI lost them.",
		"A certain butterfly\nis already on the wing.",
		"Sons of freedom\nyou are now.",
		"This is the last\nof Earth! I am\ncontent!",
		"The show looks good,\nthe show looks good!",
		"LOX and highly\nrefined kerosene is not\ngood to inhale.",
		"JUNO data\nwas right!",
		"Shot MSR on\nSLS success!",
		"NO is a stable molecule.\nPattern green.",
		"Gravity assist from\nthe jupiter worked.",
		"Volatile Evolution\nMission helped us.",
		"Ozone is at the\nheart of atmospheric\nchemistry.",
		"ASC instruments\nall green.",
		"HZE ions with\nenergy of range\nGeV. DANGER!",
		"TDL link\n22 green.",
		"Than P!\nWe found it here!",
		"(Fe,Mg)5Al\n(Si3Al)O10\n(OH)8",
		"(DOR) for both\nX-band Green.",
		"Switching to\nKa-band ranging.",
		"Epoch 16 March\n2017 00:00:00",
		"We are in\nButterdon Linea!",
		"Conamara Chaos\nis in front of us.",
		"Its alive\nunder us!!",
		"Amergin14.7°S\n129.4°E, Green.",
		"The white debris\noverlays everything\nelse.",
		"Bright white color\nsuggests a composition\nof fresh water.",
		"RATAN group\nconfirmed this! It's\nreal!",
		"Deoxyribose\n(C5H7O)",
		"Measuring\nPyrimidine\ncatabolism.",
		"It's a brilliant\nsurface in sun.",
		"This is a bright day.\nOtherwise, it's not.",
		"I have a\nlack of fear.",
		"We have a duty\nto maintain the light\nof consciousness.",
		"We established\nthat something\nis possible!",
		"I miss my kids\nwhen they were\nkids.",
		"Humanity's position\non earth depend now\non us.",
		"This was a fulfill\nof a dream.",
		"Step 2 done!\nPreparing to next.",
		"Starting terraforming\nstage two.",
		"Brad Hill, you\nwere right!",
		"One man goes\nto Mars. His son\nto Europa.",
		"Accept the\nchallenges of life in\nboundaries of death.",
	};

	/// <summary>
	/// Scales the colonist to 90–100% of its prefab size and draws its walking parameters.
	/// Random.Range(3, 5f) uses the float overload, so the move time can be any value from 3 to 5
	/// seconds. For example, a drawn speed of 1.2 gives m_multipliedSpeed 7.2.
	/// </summary>
	private void Awake() {
		transform.localScale *= Random.Range(0.9f, 1f);

		m_dir.x = Random.Range(-1f, 1f);
		m_dir.z = Random.Range(-2f, -0.2f);
		m_speed = Random.Range(1f, 1.5f);
		m_origSpeed = m_speed;
		m_multipliedSpeed = m_speed * 6f;
		m_moveTime = Random.Range(3, 5f);
	}

	/// <summary>
	/// Returns at once; the coroutine then shows and hides the bubble over later frames.
	/// </summary>
	public void MakeSpeechBubble() {
		StartCoroutine(SpeechBubbleSequence());
	}

	/// <summary>
	/// Picks a line and plays the bubble clip by name. It then yields one frame at a time until the
	/// Animation stops, hides the bubble, and tells IngamePlanet the bubble is inactive.
	/// </summary>
	private System.Collections.IEnumerator SpeechBubbleSequence() {
		string text = string.Empty;

		// Integer Random.Range excludes the upper bound, so the index covers 0..Length-1. An
		// origin other than Earth or Mars matches neither branch, and the bubble shows an empty
		// string.
		if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
			text = m_speechBubbleTextsMars[Random.Range(0, m_speechBubbleTextsMars.Length)];
		else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
			text = m_speechBubbleTextsEuropa[Random.Range(0, m_speechBubbleTextsEuropa.Length)];

		m_text.text = text;
		// The bubble is activated before Play and hidden only after isPlaying turns false, so it
		// stays visible for the whole clip.
		m_speechBubble.gameObject.SetActive(true);
		m_speechBubble.Play(this.m_speechBubbleClip.name);
		while (m_speechBubble.isPlaying) {
			yield return null;
		}
		m_speechBubble.gameObject.SetActive(false);

		// Runs after hiding, so IngamePlanet hears of the change only once the clip has finished.
		IngamePlanet.Instance.SetSpeechBubbleActive(false);
	}

	/// <summary>
	/// Throttles the speech-area query. The timer starts at 0, so the first check comes after about
	/// 0.2 s. After each check the timer is reset to 0 before this frame's deltaTime is added, so
	/// at 60 fps the check repeats roughly every 12 frames.
	/// </summary>
	private void Update() {
		if (m_checkAreaTimer >= 0.2f) {
			IngamePlanet.Instance.IsWithinSpeechArea(this);
			m_checkAreaTimer = 0f;
		}
		m_checkAreaTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Walks a just-landed colonist until m_timer reaches 1. Inside FixedUpdate, Time.deltaTime
	/// returns the fixed timestep, so each step's length does not depend on frame rate.
	/// </summary>
	private void FixedUpdate() {
		if (m_justLanded) {
			// For the first 3% of the walk the colonist moves at six times its speed. With
			// m_moveTime 4 that lasts about 0.12 s, after which it falls back to m_origSpeed.
			if (m_timer < 1f) {
				if (m_timer < 0.03f)
					m_speed = m_multipliedSpeed;
				else
					m_speed = m_origSpeed;

				transform.position += m_dir * m_speed * Time.deltaTime;
				// Lifts the position 5 units before casting down, so ground that has risen above
				// the colonist is still found. The ray then covers 150 units below that raised
				// point.
				Vector3 pos = transform.position;
				pos.y += 5f;
				transform.position = pos;

				RaycastHit hit;
				// Hits only the "Mars" layer; with no hit the colonist drops back to its walking
				// height.
				if (Physics.Raycast(transform.position, -Vector3.up, out hit, 150f, 1 << LayerMask.NameToLayer("Mars"))) {
					// Places the colonist 0.5 units above the hit point.
					pos = hit.point;
					pos.y += 0.5f;
					transform.position = pos;

					// FromToRotation turns the current up vector onto the surface normal and is
					// composed with the existing rotation, which keeps the heading; m_rotated
					// makes this happen only once.
					if (!m_rotated) {
						transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
						m_rotated = true;
					}
				}
				else {
					// Undoes the 5-unit lift, leaving the colonist at its stepped position.
					pos.y -= 5f;
					transform.position = pos;
				}

				// Example: with m_moveTime 4 and a 0.02 s fixed step, each call adds 0.005, so the
				// walk lasts 200 steps.
				m_timer += Time.deltaTime / m_moveTime;
			}
		}
	}

	/// <summary>
	/// Snaps the colonist onto any collider within 150 units straight below, with no layer mask
	/// unlike FixedUpdate, and stores whether it should walk; the default false only snaps. The
	/// rotation is replaced outright rather than composed, and the colonist sits exactly on the hit
	/// point without the 0.5 offset used while walking.
	/// </summary>
	public void SetOnSurface(bool justLanded = false) {
		m_justLanded = justLanded;

		RaycastHit hit;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 150f)) {
			transform.position = hit.point;
			transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal);
        }
        else{
			// With nothing below, the colonist is deactivated, which also stops its Update,
			// FixedUpdate and any running coroutines.
			gameObject.SetActive(false);
        }
	}
}
