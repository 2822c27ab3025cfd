/*
 * Drives one player's on-screen HUD: health and shield bars, weapon heat and charge, the loot and
 * pest counters, the current weapon icon, the jump status text and full-screen damage flashes.
 * Start first records the original transforms. It then subscribes callbacks to PlayerData and
 * PlanetData, keyed by PlayerIndex, and colours and initialises the widgets. After that, each
 * callback receives a new value and an old value, writes the new one into text or a slider, and
 * compares the two to choose a gain animation or a loss animation. Animations are named iTween
 * tweens, so a later update can stop an earlier one. Their completion callbacks (ResetHUDElement,
 * ResetLootGroup, ResetShake_No) run on this object and restore the recorded transforms and the
 * player colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HUDController : MonoBehaviour 
{

    //==========CLASS REFERENCES==========

        private UIAnimations UIAnimations;
        
        /// <summary>
        /// Key for every PlayerData subscription. It must hold the right value by the time Start
        /// runs, because SetSubscriptions reads it only once.
        /// </summary>
        public int PlayerIndex;

        /// <summary>
        /// Planet whose PlanetData changes currently feed UpdatePests. It is kept so
        /// UpdatePlanetPlayerIsOn can unsubscribe from that same planet before switching, and it
        /// starts at 0.
        /// </summary>
        private int PlanetPlayerIsOn;


    [Header("HUD")]
    [SerializeField] private GameObject PlayerHUD;
    /// <summary>
    /// Last primary colour passed to SetHUDColors. ResetHUDElement paints borders back to it after
    /// flashes have turned them white.
    /// </summary>
    [HideInInspector] public Color PlayerColor;

    //==========DAMAGE INDICATORS==========
    [Header("DamageIndicator")]
    [SerializeField] private Image DamageIndicator;
    [SerializeField] private Image DamageSpikes;
    /// <summary>
    /// Colour pairs for the damage flash: UpdateHealth passes the health pair and UpdateShield the
    /// shield pair to Animate_DamageIndicator. The defaults are opaque black unless they are set in
    /// the Inspector.
    /// </summary>
    [SerializeField] Color HealthDamageColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    [SerializeField] Color HealthSpikesDamageColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    [SerializeField] Color ShieldDamageColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    [SerializeField] Color ShieldSpikesDamageColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    /// <summary>
    /// Seconds the damage indicator and spikes take to fade from full alpha to zero.
    /// </summary>
    private float DamageFlashTime = 1.0f;
    private float DamageSpikeAlpha;
    
    
    //==========WARNING/DANGER TEXT==========
    [SerializeField] [Header("Warning Text")] private GameObject Warning;
    [SerializeField] private Text WarningText;

    
    //==========JUMP ICON==========
    [SerializeField] [Header("Jump")] private GameObject JumpGroup;
    [SerializeField] private Image JumpBackground;
    [SerializeField] private Image JumpBorder;
    [SerializeField] private Image JumpPlayerDome;
    [SerializeField] private Image JumpIcon;
    /// <summary>
    /// Recorded once in SetGroupProperties and passed as the target scale whenever the jump icon is
    /// bounced.
    /// </summary>
    private Vector3 JumpIcon_OriginalScale;
    private Vector3 JumpIcon_OriginalPosition;

    [SerializeField] private Text JumpText;
    /// <summary>
    /// Status strings written into JumpText: the ready text when the shield is exactly full, the
    /// charging text while it is not, and the dead text at zero health.
    /// </summary>
    [SerializeField] private string JumpText_Ready = "READY!";
    [SerializeField] private string JumpText_Charging = "SHIELD CHARGING...";
    [SerializeField] private string JumpText_BlastOff = "BLAST OFF!";
    [SerializeField] private string JumpText_Dead = "DEAD";


    //===========RETICLE/COOLDOWN==========
    [SerializeField] [Header("Reticle")] private GameObject ReticleGroup;
    [SerializeField] private Image Reticle_Fill;
    [SerializeField] private Image Reticle_Center;
    [SerializeField] private GameObject Reticle_Right;
    [SerializeField] private Image Reticle_Right_Glow;
    [SerializeField] private GameObject Reticle_Left;
    [SerializeField] private Image Reticle_Left_Glow;

    //==========HEAT/OVERHEAT==========
    [SerializeField] [Header("Heat/Overheat")] private GameObject HeatGroup;
    /// <summary>
    /// Its maxValue and minValue bound both the normalised gradient lookup in UpdateHeat and the
    /// clamps in IncreaseWeaponHeat and DecreaseWeaponHeat.
    /// </summary>
    [SerializeField] private Slider Heat_Slider;
    [SerializeField] private Image Heat_Fill;
    [SerializeField] private Text Heat_Value;
    /// <summary>
    /// Sampled at 0 for no heat and at 1 for heat equal to the slider max. It colours both the heat
    /// fill and the overheated text.
    /// </summary>
    [SerializeField] private Gradient Heat_Gradient;
    [SerializeField] private Text Overheated;
    /// <summary>
    /// Set when the overheated text starts fading in and cleared 0.5 s after it starts fading out.
    /// While it is set, a second fade-in is blocked.
    /// </summary>
    private bool isOverheatedAnimating;

    private float CooldownIncreaseRate = 3.0f;
    private float CooldownDecreaseRate = 1.0f;

    //==========CHARGE==========
    [SerializeField] [Header("Charge")] private Slider Charge_Slider;
    [SerializeField] private Image Charge_Fill;
    private bool chargeWeaponEnabled;
    
    
    //==========LOOT==========
    [SerializeField] [Header("Loot")] private GameObject LootGroup;
    [SerializeField] private Text Loot_Value;
    /// <summary>
    /// Subtracted from the original position, so this (0, -10, 0) value makes the floating
    /// difference text end 10 units higher.
    /// </summary>
    private Vector3 LootDifference_Up = new Vector3(0.0f, -10.0f, 0.0f);
    /// <summary>
    /// Subtracted from the background's original position, which gives a start point 10 units lower
    /// for the bounce in AnimateLootShake.
    /// </summary>
    private Vector3 LootGroup_Down = new Vector3(0.0f, 10.0f, 0.0f);

    
    [SerializeField] private Image Loot_Background;
    /// <summary>
    /// Captured in SetGroupProperties; AnimateLootShake bounces from an offset of it and
    /// ResetLootGroup snaps back to it.
    /// </summary>
    private Vector3 Loot_Background_OriginalPosition;

    [SerializeField] private Image Loot_Border;
    
    [SerializeField] private Image Loot_Icon;
    private Vector3 Loot_Icon_OriginalScale;
    private Vector3 Loot_Icon_OriginalPosition;
    
    [SerializeField] private GameObject LootDifference;
    /// <summary>
    /// Start point that UpdateLoot snaps the difference text back to before each rise.
    /// </summary>
    private Vector3 LootDifference_OriginalPosition;

    private Vector3 LootGroup_OriginalPosition;
    
    
    //==========PESTS==========
    [SerializeField] [Header("Pests")] private GameObject PestGroup;
    [SerializeField] private Text Pest_Value;
    private Vector3 PestDifference_Up = new Vector3(0.0f, -10.0f, 0.0f);
    private Vector3 PestGroup_Down = new Vector3(0.0f, 10.0f, 0.0f);


    [SerializeField] private Image Pest_Background;
    
    [SerializeField] private Image Pest_Border;
    
    [SerializeField] private Image Pest_Icon;
    private Vector3 Pest_Icon_OriginalScale;
    private Vector3 Pest_Icon_OriginalPosition;
    
    [SerializeField] private GameObject PestDifference;
    private Vector3 PestDifference_OriginalPosition;

    private Vector3 PestGroup_OriginalPosition;
    
    
    //==========WEAPONS==========
    [SerializeField] [Header("Weapons")] private GameObject WeaponsGroup;
    private Vector3 WeaponsGroup_OriginalScale;
    /// <summary>
    /// Target scale passed for the weapons group. Animate_HUDElementScale starts every element from
    /// HealthShieldGroup_ActiveScale, and both values are 1.15.
    /// </summary>
    private Vector3 WeaponsGroup_ActiveScale = new Vector3(1.15f, 1.15f, 1.0f);

    [SerializeField] private Image WeaponsGroup_Border;
    [SerializeField] private Text CurrentWeapon_Text;
    [SerializeField] private GameObject CurrentWeapon;
    [SerializeField] private Image CurrentWeapon_Image;
    [SerializeField] private Image CurrentWeapon_BackgroundImage;
    
    private Vector3 CurrentWeaponPos;
    private Vector3 PreviousWeaponPos;

    /// <summary>
    /// ChangeWeaponIcon indexes this array at 0 to 2, so it needs at least three sprites.
    /// </summary>
    [SerializeField] private Sprite[] WeaponIconsArray;
    /// <summary>
    /// Only entry 0 is read, so at least one colour must be set.
    /// </summary>
    [SerializeField] private Color[] WeaponIconColorsArray;

    
    //==========HEALTH/SHIELD==========
    [SerializeField] [Header("Health & Shield")] private GameObject HealthShieldGroup;
    /// <summary>
    /// Restored by ResetHUDElement once a scale tween on the group completes.
    /// </summary>
    private Vector3 HealthShieldGroup_OriginalScale;
    private Vector3 HealthShieldGroup_ActiveScale = new Vector3(1.15f, 1.15f, 1.0f);

    [SerializeField] private Slider Shield_Slider;
    [SerializeField] private Color Shield_Color;
    [SerializeField] private Text Shield_Value;

    [SerializeField] private Slider Health_Slider;
    [SerializeField] private Color Health_Color;
    [SerializeField] private Text Health_Value;
    
    [SerializeField] private Image HealthShieldGroup_Border;
    private bool isHealthShieldGroupAnimating;
    
    //==========ALL HUD GROUPS==========
    GameObject[] AllHUDGroups;
    
    //==========ANIMATION==========

        [Header("Animation")]
        private float AnimateTime = 0.25f;
        private float OverheatedTime = 0.35f;
        private float DelayTime = 0.25f;
        private float FadeTime = 0.35f;
        
        private float HUDAlpha = 0.75f;


        /// <summary>
        /// Base duration for flashes, bounces, shakes and the red tint. The shield scale-in lasts
        /// five times this, 1.25 s.
        /// </summary>
        private float FlashTime = 0.25f;
        private Vector3 ExagerateSize = new Vector3(1.15f, 1.15f, 1.0f);
        private Vector3 ExagerateRotation = new Vector3(1.0f, 1.0f, 5.0f);
        private Vector3 OriginalSize = new Vector3(1.0f, 1.0f, 1.0f);
        
        private Color Heath_IncreaseColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        private Color Heath_DecreaseColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        private Color Loot_Color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        
        private Color CurrentWeaponColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        private Color AlternateWeaponColor = new Color(1.0f, 1.0f, 1.0f, 0.7f);
        /// <summary>
        /// Alpha that every border fades back to after a flash.
        /// </summary>
        private float Borders_InactiveAlpha = 0.5f;

    //==========START FUNCTIONS==========
        private void Start()
        {
            // Must run first. It captures transforms before any tween can move or scale them, and
            // it hides the charge slider until a charge weapon is selected.
            SetGroupProperties();
            
        //==========CLASS REFERENCES==========
            UIAnimations = gameObject.GetComponent<UIAnimations>();

                                    
        //==========PLAYER DATA SUBSCRIPTIONS==========
            SetSubscriptions();
            

        //==========SET CHARACTER GROUP LISTS==========
            AllHUDGroups = new GameObject[] {JumpGroup, LootGroup, PestGroup, WeaponsGroup, HealthShieldGroup};
            
            
        //==========SET CHARACTER'S SHIELD/HEALTH BAR COLOR==========
            SetHealthShieldColors(Health_Color, Shield_Color);


        //==========START COROUTINES==========
            StartCoroutine(Animate_FadeHUDBordersAndGlows());
            
            
        //==========INITIALIZE HUD DATA==========
            UpdatePlanetPlayerIsOn(0);
            // The planet call moves the pest subscription to planet 0 and writes that planet's
            // enemy count; SetLoot then shows 0¢ until the first loot change reaches UpdateLoot.
            SetLoot(0.0f);

        }
        
        /// <summary>
        /// Every reset callback and every difference animation returns elements to the values
        /// captured here. The loot, pest and jump entries are world positions (transform.position),
        /// while the group and icon entries are local scales.
        /// </summary>
        private void SetGroupProperties()
        {
            HealthShieldGroup_OriginalScale = HealthShieldGroup.transform.localScale;
            WeaponsGroup_OriginalScale = WeaponsGroup.transform.localScale;
            
            LootGroup_OriginalPosition = LootGroup.transform.position;
            Loot_Background_OriginalPosition = Loot_Background.transform.position;
            LootDifference_OriginalPosition = LootDifference.transform.position;
            Loot_Icon_OriginalScale = Loot_Icon.transform.localScale;
            Loot_Icon_OriginalPosition = Loot_Icon.transform.position;
            
            PestGroup_OriginalPosition = PestGroup.transform.position;
            PestDifference_OriginalPosition = PestDifference.transform.position;
            Pest_Icon_OriginalScale = Pest_Icon.transform.localScale;
            Pest_Icon_OriginalPosition = Pest_Icon.transform.position;
            

            JumpIcon_OriginalPosition = JumpIcon.transform.position;
            JumpIcon_OriginalScale = JumpIcon.transform.localScale;
            
            // Stays hidden until ChangeWeaponIcon selects Chaingun or RailCannon. While it is
            // hidden, UpdateCharge skips its writes.
            Charge_Slider.gameObject.SetActive(false);
            UpdateJumpText(JumpText_Ready);
        }
        
        
        /// <summary>
        /// Each numeric subscription delivers a (new, old) pair to its handler. The weapon name and
        /// the colour use their own value kinds.
        /// </summary>
        private void SetSubscriptions()
        {
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Health, UpdateHealth);
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Shield, UpdateShield);
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Loot, UpdateLoot);
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.StringValues.WeaponName, UpdateWeapon);
            // A primary colour change repaints the group backgrounds and borders through
            // SetHUDColors.
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.ColorValues.PrimaryColor, SetHUDColors);

            //Player Planet Reference - Var needed to unsubscribe properly
            PlayerData.SubscribeToChanges(PlayerIndex, UpdatePlanetPlayerIsOn);
            // Subscribes with the planet held in PlanetPlayerIsOn, which is 0 before any planet
            // change. UpdatePlanetPlayerIsOn later unsubscribes with that same key.
            PlanetData.SubscribeToChanges(PlanetPlayerIsOn, UpdatePests);

            //Weapon Heat/Overheat
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Heat, UpdateHeat);
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Charge, UpdateCharge);
            // The overheat callback takes a single bool instead of a value pair.
            PlayerData.SubscribeToChanges(PlayerIndex, PlayerHasOverheated);
        }

        /// <summary>
        /// Shows the pest count as a jump from the old planet's enemy total to the new planet's,
        /// then moves the subscription. For example, leaving a planet with 3 enemies for one with 7
        /// shows "7 x" and "+4". The unsubscribe must use the old planet, so the field is
        /// overwritten only between the two calls.
        /// </summary>
        private void UpdatePlanetPlayerIsOn (int planet_)
        {
            UpdatePests(PlanetData.TotalEnemies(planet_), PlanetData.TotalEnemies(PlanetPlayerIsOn));
            PlanetData.UnsubscribeFromChanges(PlanetPlayerIsOn, UpdatePests);
            PlanetPlayerIsOn = planet_;
            PlanetData.SubscribeToChanges(PlanetPlayerIsOn, UpdatePests);
        }
    //==========SET COLORS==========
        
        public void SetHUDColors(Color primaryColor_)
        {
            // Every group needs a child named "Background" with an Image. Otherwise transform.Find
            // returns null and the chained call throws.
            foreach (GameObject group in AllHUDGroups)
            {
                group.transform.Find("Background").gameObject.GetComponent<Image>().color = primaryColor_;
            }
            // Resets the heat fill to the gradient's zero-heat colour.
            Heat_Fill.color = Heat_Gradient.Evaluate(0.0f);
            Reticle_Fill.color = primaryColor_;
            
            JumpPlayerDome.color = primaryColor_;
            
            //Borders
            PlayerColor = primaryColor_;
            // Borders take the player colour. Flashes in UpdateShield and ChangeWeaponIcon set
            // some of them to white, and ResetHUDElement brings back PlayerColor.
            HealthShieldGroup_Border.color = primaryColor_;
            WeaponsGroup_Border.color = primaryColor_;
            JumpBorder.color = primaryColor_;
            Loot_Border.color = primaryColor_;
            Pest_Border.color = primaryColor_;
        }
        
        private void SetHealthShieldColors(Color healthColor_, Color shieldColor_)
        {
            // The "Fill Area/Fill" path matches Unity's default Slider hierarchy, and each slider
            // also needs an "Icon" child.
            Health_Slider.transform.Find("Icon").GetComponent<Image>().color = healthColor_;
            Health_Slider.transform.Find("Fill Area/Fill").GetComponent<Image>().color = healthColor_;
            Shield_Slider.transform.Find("Icon").GetComponent<Image>().color = shieldColor_;
            Shield_Slider.transform.Find("Fill Area/Fill").GetComponent<Image>().color = shieldColor_;
        }
        
    //==========ANIMATIONS==========
        private IEnumerator Animate_FadeHUDBordersAndGlows()
        {
            //Fade In
            HealthShieldGroup_Border.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            // Runs once from Start: all five borders jump to full alpha, hold there, then fade to
            // Borders_InactiveAlpha.
            WeaponsGroup_Border.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            Loot_Border.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            Pest_Border.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            JumpBorder.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            
            // Holds full alpha for FlashTime (0.25 s), then the fade takes another 0.25 s.
            yield return new WaitForSeconds(FlashTime);
            
            //Fade Back Out
            HealthShieldGroup_Border.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);
            WeaponsGroup_Border.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);
            Loot_Border.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);
            Pest_Border.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);
            JumpBorder.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);

            // Hides the overheated text until PlayerHasOverheated enables it again.
            Overheated.enabled = false;
        }
        
    //========== UPDATE HUD FUNCTIONS ===========
    
        
    //==========SHIELD==========
    
        //Used to update the HUD at the start of the level
        public void SetShield(float value_)
        {
            //Text
            Shield_Value.text = ((int)value_).ToString();
            
            //Slider
            Shield_Slider.value = value_;
            
            
            // Exact float equality, so the ready text and the icon bounce appear only when the
            // shield is exactly at the slider max.
            if (value_ == Shield_Slider.maxValue)
            {
                JumpText.text = JumpText_Ready;
                Animate_HUDElementScale(JumpIcon.gameObject, JumpIcon_OriginalScale);
            }
        }

    
        //Used to update current game values and animate new values
        public void UpdateShield(float currentValue_, float oldValue_)
        {            
            //Text
            Shield_Value.text = ((int)currentValue_).ToString();
            
            //Slider
            Shield_Slider.value = (int)currentValue_;
            
            //Animation
            HealthShieldGroup_Border.color = Color.white;
            // The ready and charging texts switch on exact equality with the slider max, so any
            // shield below full shows the charging text.
            if (currentValue_ == Shield_Slider.maxValue)
            {
                JumpText.text = JumpText_Ready;
                Animate_HUDElementScale(JumpIcon.gameObject, JumpIcon_OriginalScale);
            }
            else
            {
                JumpText.text = JumpText_Charging;
            }

            // A strict gain gets the border flash and the slow scale-in. Anything else, including
            // an unchanged value, goes down the damage path.
            if (currentValue_ > oldValue_)
            {
                //Animate Cooldown increase
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementShake");
                
                Animate_HUDElementFlash(HealthShieldGroup_Border);
                Animate_ShieldScaleIn(HealthShieldGroup, HealthShieldGroup_OriginalScale);
            }
            else
            {
                //Animate Screen effects
                Animate_DamageIndicator(ShieldDamageColor, ShieldSpikesDamageColor);
            
                //Animate HUD Gameobject (Shield Bar/Text)
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementShake");
                // Stops any running shake, bounce or scale-in on the group first, so the new shake
                // and bounce start from the current transform instead of stacking on top of one
                // another.
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementScale");
                iTween.StopByName(HealthShieldGroup, "Animate_ShieldScaleIn");
            
                Animate_HUDElementShake(HealthShieldGroup);
                Animate_HUDElementFlash(HealthShieldGroup_Border);
                // After the shake starts, the group also bounces down from 1.15 scale after a
                // FlashTime delay.
                Animate_HUDElementScale(HealthShieldGroup, HealthShieldGroup_OriginalScale);
            }
        }
        
    //==========JUMP TEXT==========
        public void UpdateJumpText(string message_)
        {
            JumpText.text = message_;
        }
        
    //==========JUMP ICON==========
    
        
        public void AnimateHUD_CannotJump()
        {
            // Feedback for a refused jump: a bounce, a red tint for FlashTime, a sideways shake
            // and a border flash all run together.
            Animate_HUDElementScale(JumpIcon.gameObject, JumpIcon_OriginalScale);
            StartCoroutine(Animate_HUDElementColor(JumpIcon, Color.red, FlashTime));
            Animate_HUDElementShake_No(JumpIcon.gameObject);
            Animate_HUDElementFlash(JumpBorder);
        }
        
        

    //==========HEALTH==========
        
    //Used to update the HUD at the start of the level
        public void SetHealth(float value_)
        {
            //Text
            Health_Value.text = ((int)value_).ToString();
            
            //Slider
            Health_Slider.value = value_;
        }

        //Used to update current game values and animate new values
        public void UpdateHealth(float currentValue_, float oldValue_)
        {            
            //Text
            Health_Value.text = ((int)currentValue_).ToString();
            
            //Slider
            Health_Slider.value = (int)currentValue_;

            // Zero health switches the jump text to the dead text. If the old value was higher,
            // the same update still runs the damage branch below.
            if (currentValue_ == 0.0f)
            {
                UpdateJumpText(JumpText_Dead);
            }
                        
            // Same gain and loss split as UpdateShield, except that a gain uses the delayed bounce
            // instead of the slow scale-in.
            if (currentValue_ > oldValue_)
            {
                //Animate Cooldown increase
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementShake");
                Animate_HUDElementFlash(HealthShieldGroup_Border);
                Animate_HUDElementScale(HealthShieldGroup, HealthShieldGroup_OriginalScale);
            }
            else
            {
                //Animate Screen effects
                Animate_DamageIndicator(HealthDamageColor, HealthSpikesDamageColor);
            
                //Animate HUD Gameobject (Shield Bar/Text)
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementShake");
                iTween.StopByName(HealthShieldGroup, "Animate_HUDElementScale");
                // The shake and the bounce are restarted after the stops above, so repeated hits
                // restart the animations instead of piling up.
                Animate_HUDElementShake(HealthShieldGroup);
                Animate_HUDElementFlash(HealthShieldGroup_Border);
                Animate_HUDElementScale(HealthShieldGroup, HealthShieldGroup_OriginalScale);
            }
        }
  
     //==========LOOT==========
    
        //Used to update the HUD at the start of the level
        public void SetLoot(float value_)
        {
           // The cast truncates toward zero, so 12.9 shows as "12¢".
           Loot_Value.text = ((int)value_).ToString() + "¢"; 
        }

        //Used to update current game values and animate new values
        public void UpdateLoot(float currentValue_, float oldValue_)
        {            
            //Calculate the difference
            int Difference = (int)(currentValue_ - oldValue_);
            
            //Animations
            Loot_Value.text = (int)currentValue_ + "¢"; 
            // For example, 40 to 55 gives a Difference of 15, shown as "+15¢" in white with an
            // icon bounce. 55 to 40 gives -15, whose own minus sign yields "-15¢" in red with a
            // sideways shake, and an unchanged value shows "0¢" in red.
            if (currentValue_ > oldValue_)
            {
                LootDifference.GetComponent<Text>().text = "+"+Difference+"¢"; 
                LootDifference.GetComponent<Text>().color = Color.white;
                Animate_HUDElementScale(Loot_Icon.gameObject, Loot_Icon_OriginalScale);
            }
            else
            {
                LootDifference.GetComponent<Text>().text = Difference+"¢";
                LootDifference.GetComponent<Text>().color = Color.red;
                Animate_HUDElementShake_No(Loot_Icon.gameObject);
            }
            
            //Animate Loot Background
            AnimateLootShake();
            Animate_HUDElementFlash(Loot_Border);
            // Snaps the difference text back to its start point, so each update restarts the rise
            // from the same place even if the previous rise was still moving.
            LootDifference.transform.position = LootDifference_OriginalPosition;
            AnimateDifference(LootDifference, LootDifference_OriginalPosition, LootDifference_Up);

        }

        //Used to calculate the difference in the values, then animate the difference above the HUD
        private void AnimateDifference(GameObject differenceObj_, Vector3 originalPos_, Vector3 upPos_)
        {
            // Makes the text fully visible, then fades it to zero while moving it to originalPos_
            // minus upPos_, both over 0.5 s with linear easing. With the (0, -10, 0) offsets, the
            // text rises 10 units as it vanishes.
            differenceObj_.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            differenceObj_.GetComponent<Text>().CrossFadeAlpha(0.0f, 0.5f, false);
            iTween.MoveTo(differenceObj_, iTween.Hash("name", "AnimateDifference",
                                                      "position", originalPos_ - upPos_,
                                                      "time", 0.5f,
                                                      "easetype", EaseTypes.linear.ToString()));
        }
        
        private void ResetLootGroup()
        {
            // Completion target of the loot bounce. It pins the group and background back to the
            // positions captured in SetGroupProperties.
            LootGroup.transform.position = LootGroup_OriginalPosition;                               
            Loot_Background.transform.position = Loot_Background_OriginalPosition;
        }
        
        private void AnimateLootShake()
        {
        //Animate the Loot Group when loot value updates
            iTween.MoveFrom(Loot_Background.gameObject, iTween.Hash("name", "AnimateLootShakeDown",
                                                                    "position", Loot_Background_OriginalPosition - LootGroup_Down, 
                                                                    "time", 0.5f,
                                                                    "easetype", EaseTypes.easeOutBounce.ToString(), 
                                                                    "oncomplete", "ResetLootGroup",
                                                                    "oncompletetarget", gameObject));
        }
        
        
        
    //==========PESTS==========
    
        //Used to update the HUD at the start of the level
        public void SetPests(float value_)
        {
           // Writes the bare count with no suffix.
           Pest_Value.text = ((int)value_).ToString();
        }

        //Used to update current game values and animate new values
        public void UpdatePests(float currentValue_, float oldValue_)
        {
            //Calculate the difference
            int Difference = (int)(currentValue_ - oldValue_);
            
            //Animations
            Pest_Value.text = (int)currentValue_ + " x";
            // Branches on the integer difference. A rise shows "+n" in white and bounces the icon.
            // Zero or a drop shows the number itself in red, bounces the icon, tints it red and
            // shakes it; for example, 5 to 2 shows "-3".
            if (Difference > 0)
            {
                PestDifference.GetComponent<Text>().text = "+"+Difference;
                PestDifference.GetComponent<Text>().color = Color.white;
                Animate_HUDElementScale(Pest_Icon.gameObject, Pest_Icon_OriginalScale);
            }
            else
            {
                PestDifference.GetComponent<Text>().text = Difference.ToString();
                PestDifference.GetComponent<Text>().color = Color.red;
                Animate_HUDElementScale(Pest_Icon.gameObject, Pest_Icon_OriginalScale);
                StartCoroutine(Animate_HUDElementColor(Pest_Icon, Color.red, FlashTime));
                Animate_HUDElementShake_No(Pest_Icon.gameObject);
            }
            
            //Animate Pest Background
            Animate_HUDElementFlash(Pest_Border);
            // Same restart-from-origin step as for loot, so overlapping pest changes each rise
            // from the same point.
            PestDifference.transform.position = PestDifference_OriginalPosition;
            AnimateDifference(PestDifference, PestDifference_OriginalPosition, PestDifference_Up);
        }


        /// <summary>
        /// Forces the image fully opaque and tints it. After delay_ seconds it is set to white, not
        /// back to its earlier colour.
        /// </summary>
        private IEnumerator Animate_HUDElementColor(Image element_, Color color_, float delay_)
        {
            element_.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            element_.color = color_;
            
            yield return new WaitForSeconds(delay_);
            element_.color = Color.white;
        }

        
    //==========WEAPONS==========        
        
        public void UpdateWeapon(string currentWeaponName_, string oldWeaponName_)
        {
            // The raw name is written first so that the launcher and cannon cases in
            // ChangeWeaponIcon can overwrite it with a display name.
            CurrentWeapon_Text.text = currentWeaponName_;
            ChangeWeaponIcon(currentWeaponName_);
            Animate_HUDElementFlash(WeaponsGroup_Border);
            // Bounces the weapons group; when that finishes, ResetHUDElement restores its scale
            // and border colour.
            Animate_HUDElementScale(WeaponsGroup, WeaponsGroup_ActiveScale);
        }
        
        
        private void ChangeWeaponIcon(string currentWeaponName_)
        {
            // The background and border flash to opaque white before the switch. The border
            // returns to PlayerColor when the group's scale tween completes.
            CurrentWeapon_BackgroundImage.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            CurrentWeapon_BackgroundImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            WeaponsGroup_Border.color = Color.white;
            // Maps names to three icon slots: 0 for Pistol and Magnum; 1 for Flamethrower,
            // ShotGun, Chaingun and MachineGun; 2 for GrenadeLauncher, RocketLauncher and
            // RailCannon. An unknown name logs a warning and keeps the previous sprite, and the
            // code after the switch still runs.
            switch (currentWeaponName_)
            {
                case "Pistol":
                case "Magnum":
                    CurrentWeapon_Image.sprite = WeaponIconsArray[0];
                    // CrossFadeColor with useAlpha true fades the icon's tint, alpha included, to
                    // the slot colour over 0.5 s of scaled time.
                    CurrentWeapon_Image.CrossFadeColor(WeaponIconColorsArray[0], 0.5f, false, true);
                    
                    break;
                
                case "Flamethrower":
                case "ShotGun":
                case "Chaingun":
                case "MachineGun":
                    CurrentWeapon_Image.sprite = WeaponIconsArray[1];
                    CurrentWeapon_Image.CrossFadeColor(WeaponIconColorsArray[0], 0.5f, false, true);


                    break;
                
                case "GrenadeLauncher":
                    CurrentWeapon_Text.text = "Grenades";
                    CurrentWeapon_Image.sprite = WeaponIconsArray[2];
                    CurrentWeapon_Image.CrossFadeColor(WeaponIconColorsArray[0], 0.5f, false, true);


                    break;
                
                case "RocketLauncher":
                    CurrentWeapon_Text.text = "Rocket Launcher";
                    CurrentWeapon_Image.sprite = WeaponIconsArray[2];
                    CurrentWeapon_Image.CrossFadeColor(WeaponIconColorsArray[0], 0.5f, false, true);


                    break;
                
                case "RailCannon":
                    CurrentWeapon_Text.text = "Rail Cannon";
                    CurrentWeapon_Image.sprite = WeaponIconsArray[2];
                    CurrentWeapon_Image.CrossFadeColor(WeaponIconColorsArray[0], 0.5f, false, true);


                    break;

                default:
                    Debug.LogWarning("INCORRECT WEAPON SPRITE/COLOR REACHED, THIS SHOULD NEVER HAPPEN");
                    break;
            }
            
            // Only these two names show the charge slider, which in turn decides whether
            // UpdateCharge writes anything.
            if(currentWeaponName_ == "Chaingun" || currentWeaponName_ == "RailCannon")
            {
                Charge_Slider.gameObject.SetActive(true);
            }
            else
            {
                Charge_Slider.gameObject.SetActive(false);
            }
            
            
            
            CurrentWeapon_BackgroundImage.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            // The background settles at 0.25 alpha after a 0.5 s fade from full.
            CurrentWeapon_BackgroundImage.CrossFadeAlpha(0.25f, 0.5f, false);
            
        }
        
        
        /// <summary>
        /// Acts only on a change of state measured against isOverheatedAnimating: true while
        /// already showing, or false while hidden, does nothing. The flag stays set for 0.5 s after
        /// a fade-out starts, so an overheat inside that window does not bring the text back.
        /// </summary>
        private void PlayerHasOverheated(bool isPlayerOverheated_)
        {
        //If player has overheated, animate the text
            if(isPlayerOverheated_ && !isOverheatedAnimating)
            {
                isOverheatedAnimating = true;
                
                Overheated.enabled = true;
                // Starts from zero alpha, so the fade-in always runs the full 0.5 s.
                Overheated.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
                Overheated.CrossFadeAlpha(1.0f, 0.5f, false);
                
            }
            else if(!isPlayerOverheated_ && isOverheatedAnimating)
            {
                // Starts the fade-out from full alpha over 0.5 s, matching the wait in
                // Animate_OverheatedOut.
                Overheated.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
                Overheated.CrossFadeAlpha(0.0f, 0.5f, false);
                StartCoroutine(Animate_OverheatedOut());
            }

        }
        
        private IEnumerator Animate_OverheatedOut()
        {
            // Waits out the 0.5 s fade before allowing the next fade-in.
            yield return new WaitForSeconds(0.5f);
            isOverheatedAnimating = false;
        }
        
        
        private void UpdateHeat(float newValue_, float oldValue_)
        {
            //Calculate the normalized value (0.0 - 1.0f)
            float Normalized = newValue_ / Heat_Slider.maxValue;
            
            
            //Animate.  Color changes from 0 - 1 along the gradient.
            Heat_Fill.color = Heat_Gradient.Evaluate(Normalized);
            Overheated.color = Heat_Gradient.Evaluate(Normalized);
            Heat_Slider.value = newValue_;
            // The shown number is truncated, so 99.7 reads as 99.
            Heat_Value.text = ((int)newValue_).ToString();
        }
        
        
        private void UpdateCharge(float newValue_, float oldValue_)
        {            
            //Only animate Charge Slider if on the Chaingun or RailCannon
            if(Charge_Slider.gameObject.activeSelf)
            {
                // Charge values that arrive while the slider is hidden are dropped, not stored for
                // later.
                Charge_Slider.value = newValue_;
            }

        }

        //Public functions used to update HUD in between animation stamps (Fixed and Variable Update)
        public void IncreaseWeaponHeat(float value_)
        {
            // Clamps at the top. With a value of 90, a maxValue of 100 and an increase of 15, the
            // sum 105 is not below the max, so the slider is set to exactly 100. Only the slider
            // moves; the fill colour and text change only through UpdateHeat.
            if(Heat_Slider.value + value_ < Heat_Slider.maxValue)
            {
                Heat_Slider.value += value_;
            }
            else
            {
                Heat_Slider.value = Heat_Slider.maxValue;
            }
        }

        public void DecreaseWeaponHeat(float value_)
        {
            // Mirror clamp at the bottom: 5 minus 10 is not above a minValue of 0, so the slider
            // lands on 0.
            if(Heat_Slider.value - value_ > Heat_Slider.minValue)
            {
                Heat_Slider.value -= value_;
            }
            else
            {
                Heat_Slider.value = Heat_Slider.minValue;
            }
        }
        
        
    //==========UI ANIMATIONS==========
        private void Animate_DamageIndicator(Color damageColor_, Color spikesColor_)
        {
            // Sets the tints and forces both overlays opaque, then fades them to zero over
            // DamageFlashTime (1 s). A new hit restarts the fade from full alpha.
            DamageIndicator.color = damageColor_;
            DamageSpikes.color = spikesColor_;
            DamageIndicator.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            DamageSpikes.GetComponent<CanvasRenderer>().SetAlpha(1.0f);

            
            DamageIndicator.CrossFadeAlpha(0.0f, DamageFlashTime, false);
            DamageSpikes.CrossFadeAlpha(0.0f, DamageFlashTime, false);
        }
                
        private void Animate_HUDElementFlash (Image element_)
        {
            // The border pops to full alpha and settles at Borders_InactiveAlpha (0.5) over
            // FlashTime.
            element_.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            element_.CrossFadeAlpha(Borders_InactiveAlpha, FlashTime, false);
        }
        
        private void Animate_HUDElementScale(GameObject element_, Vector3 originalScale_)
        {
            // ScaleFrom starts the element at HealthShieldGroup_ActiveScale (1.15) and, after a
            // FlashTime delay, bounces it back to its current scale over FlashTime. The tween name
            // lets StopByName cancel it, and the element is handed to ResetHUDElement on
            // completion.
            iTween.ScaleFrom(element_, iTween.Hash("name", "Animate_HUDElementScale",
                                                   "scale", HealthShieldGroup_ActiveScale, 
                                                   "delay", FlashTime, 
                                                   "time", FlashTime,
                                                   "easetype", EaseTypes.easeOutBounce.ToString(), 
                                                   "looptype", LoopTypes.none.ToString(),
                                                   "oncomplete", "ResetHUDElement",
                                                   "oncompletetarget", gameObject,
                                                   "oncompleteparams", element_));
        }
        
        private void Animate_ShieldScaleIn(GameObject element_, Vector3 originalScale_)
        {
            // Slower variant for shield gains: no delay, 1.25 s and an in-out bounce. Its own name
            // lets the damage path stop it.
            iTween.ScaleFrom(element_, iTween.Hash("name", "Animate_ShieldScaleIn",
                                                   "scale", HealthShieldGroup_ActiveScale, 
                                                   "time", FlashTime*5, 
                                                   "easetype", EaseTypes.easeInOutBounce.ToString(), 
                                                   "looptype", LoopTypes.none.ToString(),
                                                   "oncomplete", "ResetHUDElement",
                                                   "oncompletetarget", gameObject,
                                                   "oncompleteparams", element_));
        }
        
        private void Animate_HUDElementShake(GameObject element_)
        {
            // Rotational shake on all axes, strongest around z. The name lets StopByName on
            // HealthShieldGroup cut it short.
            iTween.ShakeRotation(element_, iTween.Hash("name", "Animate_HUDElementShake",
                                                       "amount", new Vector3(1.25f,1.25f,2.5f), 
                                                       "time", FlashTime,
                                                       "looptype", LoopTypes.none.ToString()));
        }
        
        private void Animate_HUDElementShake_No(GameObject element_)
        {
            // Horizontal shake of 5 units that shares the shake tween name, so the same StopByName
            // call also stops it. ResetShake_No runs on completion.
            iTween.ShakePosition(element_, iTween.Hash("name", "Animate_HUDElementShake",
                                                       "amount", new Vector3(5.0f,0.0f,0.0f), 
                                                       "time", FlashTime,
                                                       "looptype", LoopTypes.none.ToString(),
                                                       "oncomplete", "ResetShake_No",
                                                       "oncompletetarget", gameObject));
        }
        
        private void ResetShake_No()
        {
            // Puts the loot icon back at the position captured in SetGroupProperties.
            Loot_Icon.transform.position = Loot_Icon_OriginalPosition;
        }
        
        
        private void ResetHUDElement(GameObject element_)
        {
            // Checks against the two groups only. Any other element, such as an icon, gets no
            // reset here and stays at the scale where its tween finished.
            if (element_.gameObject == HealthShieldGroup)
            {
                HealthShieldGroup.transform.localScale = HealthShieldGroup_OriginalScale;
                // Undoes the white border set by UpdateShield and the flash colouring, returning
                // it to the player colour.
                HealthShieldGroup_Border.color = PlayerColor;
            }
            
            if (element_.gameObject == WeaponsGroup)
            {
                // Restores the weapons group's recorded scale and undoes the white border set in
                // ChangeWeaponIcon.
                WeaponsGroup.transform.localScale = WeaponsGroup_OriginalScale;
                WeaponsGroup_Border.color = PlayerColor;
            }

        }
        
        
        private void AnimateOverheated(GameObject warning_, float time_)
        {
        }
        
        
        
        private void AnimateHUD(GameObject hudGroup_)
        {
        }
        
        private void AnimateFlashHUD(Color color_)
        {
        }
        
        
        private void FadeInHUD(CanvasGroup hudGroup_)
        {
        }
        
        private void FadeOutHUD(CanvasGroup hudGroup_)
        {
        }
        
        
        private void FadeOutAllHUDObjects()
        {
        }
}
