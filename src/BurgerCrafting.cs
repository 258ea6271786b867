/*
 * Runs a tap-driven burger-cooking scene. A customer walks up and shows an order, and the chef
 * then walks between stations using DOTween. At each station the player taps an item to pick up
 * the plate, bun base, patty, toppings, bun top and, depending on burgerType, fries or coke,
 * before the chef serves the customer, who leaves. Each step ends in a tween OnComplete callback.
 * That callback starts the next tween, queues the next step with Invoke by method name, or sets
 * activeTouch so Update accepts the next tap. Update raycasts the first touch and dispatches on
 * the hit object's tag, and tags are reassigned at runtime so that only the current item matches a
 * branch. cutomerNum, set when the chef reaches a customer, picks which table the food appears on.
 */
using DG.Tweening;
using RootMotion.FinalIK;
using UnityEngine;

using UnityEngine.SceneManagement;


public class BurgerCrafting : MonoBehaviour
{

    [Header("Touch Phase")]
    public UnityEngine.UI.Text touchText;
    /// <summary>
    /// Object hit by the last tap tagged PickMe, LoadMe or Pettis; PettisFryProcess receives it,
    /// and ChefPickPettis kills its tweens and then sets it back to null.
    /// </summary>
    GameObject gObj = null;
    /// <summary>
    /// Plane through the picked object facing the camera, built on each PickMe tap in Update.
    /// </summary>
    Plane objPlane;
    /// <summary>
    /// Offset from the touch point on objPlane to the picked object's position, taken at the moment
    /// of the tap.
    /// </summary>
    Vector3 mO;
    /// <summary>
    /// Gate for Update: while false, touches are ignored. Tween callbacks set it when a station is
    /// ready, and several tap branches clear it until the next arrival.
    /// </summary>
    public bool activeTouch;


    /// <summary>
    /// Customers c1 and c2 walk to c1Pos and c2Pos to order and leave toward ctBackPos when served.
    /// </summary>
    [Header("Cutomers Data")]
    public Transform cstmIntPos;
    public Transform ctBackPos;
    public GameObject c1, c2;
    public Transform c1Pos, c2Pos;
    public GameObject c1OrderImg, c2orderImg;

    [Header("Chef Data")]
    public GameObject chef;
    public Transform chefDefaultPos;
    public Transform chefPosToCutomer_1;
    public Transform chefPosToCutomer_2;
    public Transform platePickPos;
    public Transform chefPosToBurgerBase;
    public Transform chefToPettisFryPos;
    public Transform chefPosToCheese;
    public Transform chefToFryPos;
    public Transform chefToCokePos;

    /// <summary>
    /// Items exist in pairs, one at the station and one in the chef's hand; toggling them shows an
    /// item moving into the hand, and ChefDefaultPos restores them.
    /// </summary>
    public GameObject burgerBaseInPlate, burgerPlateInHand, burgerBaseInHand, pettisInHand;

    public Transform chefPosToBunTop;
    public GameObject bunTopInPlate, bunTopInHand;

    public GameObject cheeseInPlate, onionInPlate, saladInPlate, tomatoInPlate;
    public GameObject cheesInhand, onionInHand, saladInHand, tomatoInHand;

    public GameObject friesInPlate, friesInHand;
    public GameObject cokeInShelf, cokeInHand;

    /// <summary>
    /// Read by the switches as 1 simple burger, 2 cheese burger, 3 with fries, 4 with coke; any
    /// other value matches no case, so after ChefPickPettis no next step is queued.
    /// </summary>
    public int burgerType;
    /// <summary>
    /// Set to 1 or 2 when the chef arrives at that customer; ChefServeToCutomer uses it to choose
    /// the destination and table objects.
    /// </summary>
    public int cutomerNum;

    /// <summary>
    /// Table objects shown when customer 1 is served and hidden when that customer leaves, chosen
    /// by burgerType.
    /// </summary>
    public GameObject simpleBurgerOnT1;
    public GameObject cheesBurgerOnT1;
    public GameObject burger_FriesOnT1, burger_CokeOnT1;

    /// <summary>
    /// Same set for customer 2's table.
    /// </summary>
    public GameObject simpleBurgerOnT2;
    public GameObject cheesBurgerOnT2;
    public GameObject burger_FriesOnT2, burger_CokeOnT2;


    /// <summary>
    /// Plate whose DOTweenAnimation plays as a tap cue; platePickPosIk becomes the right-hand IK
    /// target once it is picked.
    /// </summary>
    public GameObject plateToPick;
    public Transform platePickPosIk;

    /// <summary>
    /// The patty jumps to pettisJumpPos, settles at pettisFryPos while frying, and is reset to
    /// pettisPos after pickup.
    /// </summary>
    public GameObject pettis;
    public Transform pettisPos, pettisJumpPos, pettisFryPos;

    public InteractionSystem interactionSystem;
    public InteractionObject ball;
    public bool interrupt;
    /// <summary>
    /// Intermediate waypoint for the walks to the plate, the tomato exit, fries and coke.
    /// </summary>
    public Transform chefExtraPos;

    /// <summary>
    /// Right-hand IK weight goes to 1 while the plate is carried and back to 0 in ChefDefaultPos.
    /// </summary>
    public BipedIK bpIk;

    /// <summary>
    /// Smoke emission is switched on while the patty fries and off when it is picked up.
    /// </summary>
    public ParticleSystem smokeParticles;
    /// <summary>
    /// Tap hint shown only when Preferences.Instance.Level is 5.
    /// </summary>
    public GameObject tappingHand;


    /// <summary>
    /// Builds a world-space ray by unprojecting the same screen point at the camera's near and far
    /// clip distances; it reads Input.mousePosition, while the drag offset in Update uses
    /// Input.GetTouch(0).position.
    /// </summary>
    private Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.farClipPlane);

        Vector3 mousePosNear = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        // Direction is far point minus near point and is not normalized; Physics.Raycast accepts
        // any non-zero direction.
        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);

        return mr;
    }


    // Use this for initialization
    void Start()
    {
       // Only customer 1 is started here; customer 2 is started from ChefDefaultPos once a serve
       // has finished.
       C1_Ordering();
    }

    public void C1_Ordering()
    {
        // Rotation and move run in parallel over the same 3.5 seconds, with the animator integer
        // at 7 until arrival sets it to 0.
        c1.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        c1.transform.DORotate(c1Pos.localEulerAngles, 3.5f);

        c1.transform.DOMove(c1Pos.position, 3.5f).OnComplete(delegate ()
        {
            c1.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            // The order image appears only on arrival, so the customer is in place before the
            // player acts.
            c1OrderImg.SetActive(true);

            if(Preferences.Instance.Level == 5)
            {
                tappingHand.SetActive(true);
            }
            });

    }

    /// <summary>
    /// Same walk-in as C1_Ordering without the level 5 hint; it is called again each time
    /// ChefDefaultPos completes its walk.
    /// </summary>
    public void C2_Ordering()
    {
        c2.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        c2.transform.DORotate(c2Pos.localEulerAngles, 3.5f);

        c2.transform.DOMove(c2Pos.position, 3.5f).OnComplete(delegate ()
        {
            c2.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            c2orderImg.SetActive(true);
        });
    }


    /// <summary>
    /// Resets after a serve. It drops the hand IK weight, snaps rotation with a zero-duration tween
    /// and walks 2 seconds. On arrival it reactivates the station items and calls C2_Ordering.
    /// </summary>
    public void ChefDefaultPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        bpIk.solvers.rightHand.IKPositionWeight = 0;
        chef.transform.DORotate(chefDefaultPos.localEulerAngles, 0);
        chef.transform.DOMove(chefDefaultPos.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            plateToPick.SetActive(true);

            burgerBaseInPlate.SetActive(true);
            pettis.SetActive(true);
            bunTopInPlate.SetActive(true);

            C2_Ordering();

        });

        // Runs at once rather than after the walk. It hides the in-hand items used by the current
        // burgerType; for example, type 3 hides the base, patty, bun top, cheese, salad, onion,
        // tomato and fries in hand and shows the plate cheese again.
        switch (burgerType)
        {
            //simpleBurger
            case 1:
                bunTopInPlate.SetActive(true);
                burgerBaseInHand.SetActive(false);
                pettisInHand.SetActive(false);
                bunTopInHand.SetActive(false);
                break;
            case 2:
                //CheesBurger
                bunTopInPlate.SetActive(true);
                burgerBaseInHand.SetActive(false);
                pettisInHand.SetActive(false);
                bunTopInHand.SetActive(false);

                cheeseInPlate.SetActive(true);
                cheesInhand.SetActive(false);
                onionInHand.SetActive(false);
                tomatoInHand.SetActive(false);
                saladInHand.SetActive(false);
                break;
            case 3:
                //burgerWithfries
                bunTopInPlate.SetActive(true);
                burgerBaseInHand.SetActive(false);
                pettisInHand.SetActive(false);
                bunTopInHand.SetActive(false);

                cheeseInPlate.SetActive(true);
                cheesInhand.SetActive(false);
                onionInHand.SetActive(false);
                tomatoInHand.SetActive(false);
                saladInHand.SetActive(false);

                friesInHand.SetActive(false);
                break;
            case 4:
                //burgerWithCoke
                bunTopInPlate.SetActive(true);
                burgerBaseInHand.SetActive(false);
                pettisInHand.SetActive(false);
                bunTopInHand.SetActive(false);

                cheeseInPlate.SetActive(true);
                cheesInhand.SetActive(false);
                onionInHand.SetActive(false);
                tomatoInHand.SetActive(false);
                saladInHand.SetActive(false);

                cokeInHand.SetActive(false);
                break;
        }


    }

    /// <summary>
    /// Walks 2 seconds to customer 1. On arrival it records cutomerNum 1 and schedules
    /// ChefPosToPlate 2 seconds later; the assignment still lands before that call runs.
    /// </summary>
    public void ChefPosToCutomer1()
    {

        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToCutomer_1.localEulerAngles, 0);
        chef.transform.DOMove(chefPosToCutomer_1.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            Invoke("ChefPosToPlate", 2);
            cutomerNum = 1;
        });

        // Hides the level 5 hint as soon as the method is called, not after the walk.
        if (Preferences.Instance.Level == 5)
        {
            tappingHand.SetActive(false);
        }

    }

    /// <summary>
    /// Same as ChefPosToCutomer1 for customer 2, without the hint handling.
    /// </summary>
    public void ChefPosToCutomer2()
    {

        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToCutomer_2.localEulerAngles, 0);
        chef.transform.DOMove(chefPosToCutomer_2.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            Invoke("ChefPosToPlate", 2);
            cutomerNum = 2;
        });

    }


    /// <summary>
    /// Walks facing chefExtraPos's rotation, then on arrival snaps to platePickPos's rotation,
    /// plays the plate cue and opens touch; a Plate tap leads to ChefPickPlate.
    /// </summary>
    public void ChefPosToPlate()
    {

        
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefExtraPos.localEulerAngles, 0);
        chef.transform.DOMove(platePickPos.position, 2).OnComplete(delegate ()
        {

            chef.transform.DORotate(platePickPos.localEulerAngles, 0);
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            plateToPick.GetComponent<DOTweenAnimation>().DOPlay() ;
            activeTouch = true;
        });

    }

    /// <summary>
    /// Pauses the plate cue and pins the right hand to platePickPosIk at full weight, so the plate
    /// follows the hand until ChefDefaultPos resets the weight.
    /// </summary>
    public void ChefPickPlate()
    {
        plateToPick.GetComponent<DOTweenAnimation>().DOPause();
        bpIk.solvers.rightHand.target = platePickPosIk;
        bpIk.solvers.rightHand.IKPositionWeight = 1;

        burgerPlateInHand.SetActive(true);
        Invoke("ChefPosToBurgerBasePos", 1);
    }

    /// <summary>
    /// Rotation and move both take 2 seconds; on arrival the base cue plays and touch opens for a
    /// BurgerBase tap.
    /// </summary>
    public void ChefPosToBurgerBasePos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToBurgerBase.localEulerAngles, 2);
        chef.transform.DOMove(chefPosToBurgerBase.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);

            burgerBaseInPlate.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        });
    }


    /// <summary>
    /// Called after Update has hidden the tapped base; the base in hand appears and the patty
    /// station follows 1 second later.
    /// </summary>
    public void ChefPickBurgerBase()
    {
        burgerBaseInPlate.GetComponent<DOTweenAnimation>().DOPause();
        burgerBaseInHand.SetActive(true);
        Invoke("ChefToPettisFryPos", 1);
    }

    /// <summary>
    /// On arrival the patty cue plays; a tap on a Pettis- or LoadMe-tagged object passes that
    /// object to PettisFryProcess.
    /// </summary>
    public void ChefToPettisFryPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefToPettisFryPos.localEulerAngles, 2);
        chef.transform.DOMove(chefToPettisFryPos.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            pettis.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        });

    }

    /// <summary>
    /// The parameter hides the gObj field. It chains a 0.1 second jump, a 0.5 second bounce onto
    /// the pan, a 5 second wait and a 3 second shake. About 5.6 seconds after the tap the patty is
    /// retagged PettisFry and touch reopens.
    /// </summary>
    public void PettisFryProcess(GameObject gObj)
    {

        // EmissionModule is a struct handle onto the particle system, so setting enabled on this
        // local copy changes the system itself.
        ParticleSystem.EmissionModule em = smokeParticles.emission;
        em.enabled = true;

        print("Pettis Fun Call");
        gObj.transform.GetComponent<DOTweenAnimation>().DOPause();
        gObj.transform.DOMove(pettisJumpPos.position, 0.1f).OnComplete(delegate ()
       {
           gObj.transform.DORotate(pettisFryPos.localEulerAngles, .5f);
           gObj.transform.DOMove(pettisFryPos.position, .5f).SetEase(Ease.InBounce).OnComplete(delegate ()
           {
               // A zero-length move to the current spot with a 5 second delay serves purely as a
               // timer before the patty becomes pickable.
               gObj.transform.DOMove(pettisFryPos.position, 0).SetDelay(5).OnComplete(delegate ()
               {
                   gObj.transform.tag = "PettisFry";
                   // Shakes for 3 seconds along y only, strength 0.2, vibrato 5, randomness 15;
                   // the shake runs on after touch is reopened.
                   gObj.transform.DOShakePosition(3, new Vector3(0, 0.2f, 0), 5, 15);
                   activeTouch = true;
               });
           });


       });
    }

    /// <summary>
    /// Expects the gObj field to have been set by the earlier Pettis or LoadMe tap; if it is null,
    /// the DOKill line throws a NullReferenceException.
    /// </summary>
    public void ChefPickPettis()
    {
        ParticleSystem.EmissionModule em = smokeParticles.emission;
        em.enabled = false;
        pettis.SetActive(false);
        pettisInHand.SetActive(true);

        // Killing the object's tweens stops any shake still running before the patty is moved
        // back.
        gObj.transform.DOKill();
        gObj = null;

        // Zero-duration tweens reset the hidden patty to pettisPos, and the Pettis tag is restored
        // so the next round's tap matches again.
        pettis.transform.DOMove(pettisPos.position,0);
        pettis.transform.DORotate(pettisPos.localEulerAngles,0);

        pettis.tag = "Pettis";

        // Type 1 skips the toppings and goes straight to the bun top; types 2 to 4 go to the
        // cheese station first.
        switch (burgerType)
        {
            case 1:
                //SimpleBurger
                Invoke("ChefToBunTopPos", 1);
                break;

            case 2:
                //CheeseBurger
                Invoke("ChefAtCheesePos", 1);
                break;

            case 3:
                //CheeseBurger with Fries
                Invoke("ChefAtCheesePos", 1);
                break;
            case 4:
                //CheeseBurger with coke
                Invoke("ChefAtCheesePos", 1);
                break;
        }
       
    }

    /// <summary>
    /// Turns in 1 second while walking 2; on arrival it tags the cheese so the Cheese branch in
    /// Update can match it.
    /// </summary>
    public void ChefAtCheesePos()
    {

        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToCheese.localEulerAngles, 1);
        chef.transform.DOMove(chefPosToCheese.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            cheeseInPlate.tag = "Cheese";
            cheeseInPlate.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        });
    }

    /// <summary>
    /// The toppings form a chain by tag: each pick untags the current item and tags and cues the
    /// next, Cheese to Salad to Onion to Tomato. Untagged items match no branch, so only the next
    /// topping responds while touch stays open.
    /// </summary>
    public void ChefPickCheese()
    {
        activeTouch = true;
        cheesInhand.SetActive(true);
        cheeseInPlate.GetComponent<DOTweenAnimation>().DOPause();
        cheeseInPlate.tag = "Untagged";
        saladInPlate.tag = "Salad";
        saladInPlate.GetComponent<DOTweenAnimation>().DOPlay();
    }

    public void ChefPickSalad()
    {

        saladInHand.SetActive(true);
        saladInPlate.GetComponent<DOTweenAnimation>().DOPause();
        saladInPlate.tag = "Untagged";
        onionInPlate.tag = "Onion";
        onionInPlate.GetComponent<DOTweenAnimation>().DOPlay();
        activeTouch = true;
    }

    public void ChefPickOnion()
    {

        onionInHand.SetActive(true);
        onionInPlate.GetComponent<DOTweenAnimation>().DOPause();
        onionInPlate.tag = "Untagged";
        tomatoInPlate.tag = "Tomato";
        tomatoInPlate.GetComponent<DOTweenAnimation>().DOPlay();
        activeTouch = true;
    }

    /// <summary>
    /// The last topping goes via chefExtraPos and then calls ChefToBunTopPos directly. Update
    /// clears touch after this tap, and the bun top arrival reopens it.
    /// </summary>
    public void ChefPickTomato()
    {

        tomatoInHand.SetActive(true);
        tomatoInPlate.GetComponent<DOTweenAnimation>().DOPause();
        tomatoInPlate.tag = "Untagged";

        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefExtraPos.localEulerAngles, 0);
        chef.transform.DOMove(chefExtraPos.position, 2).OnComplete(delegate ()
        {
            ChefToBunTopPos();
        });

    }
    /// <summary>
    /// Reached from ChefPickPettis for type 1 or after the tomato for the other types.
    /// </summary>
    public void ChefToBunTopPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToBunTop.localEulerAngles, 2);
        chef.transform.DOMove(chefPosToBunTop.position, 2).OnComplete(delegate ()
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            bunTopInPlate.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        });
    }


    /// <summary>
    /// Update hides the tapped bun top before this runs. Types 1 and 2 then go to serve, type 3 to
    /// the fries and type 4 to the coke, each 1 second later.
    /// </summary>
    public void ChefPickBunTop()
    {
        bunTopInPlate.GetComponent<DOTweenAnimation>().DOPause();
        bunTopInHand.SetActive(true);


        switch (burgerType)
        {
            case 1:
                //SimpleBurger
                Invoke("ChefServeToCutomer", 1);
                break;

            case 2:
                //CheeseBurger
                Invoke("ChefServeToCutomer", 1);
                break;

            case 3:
                //CheeseBurger with Fries
                Invoke("ChefOnFriesPos", 1);
                break;

            case 4:
                //CheeseBurger with coke
                Invoke("ChefOnCokePos", 1);
                break;

        }
    }


    /// <summary>
    /// Two-leg walk through chefExtraPos. Touch reopens when the first leg ends, but the code
    /// assigns the Fries tag only when the second leg ends.
    /// </summary>
    public void ChefOnFriesPos()
    {

        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefExtraPos.localEulerAngles, 0);
        chef.transform.DOMove(chefExtraPos.position, 2).OnComplete(delegate ()
        {
            chef.transform.DORotate(chefToFryPos.localEulerAngles, 1);
            chef.transform.DOMove(chefToFryPos.position, 2).OnComplete(delegate ()
            {
                chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
                friesInPlate.GetComponent<DOTweenAnimation>().DOPlay();
                friesInPlate.tag = "Fries";
            });

            activeTouch = true;
        });
    }

    /// <summary>
    /// Untags the fries so repeated taps fall through, then serves after 1 second.
    /// </summary>
    public void ChefPickFries()
    {

        friesInPlate.GetComponent<DOTweenAnimation>().DOPause();
        friesInPlate.tag = "Untagged";
        friesInHand.SetActive(true);

        Invoke("ChefServeToCutomer", 1);


    }

    /// <summary>
    /// Same two-leg pattern as the fries, with a 1 second second leg and the Coke tag set on final
    /// arrival.
    /// </summary>
    public void ChefOnCokePos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefExtraPos.localEulerAngles, 0);
        chef.transform.DOMove(chefExtraPos.position, 2).OnComplete(delegate ()
        {
            chef.transform.DORotate(chefToCokePos.localEulerAngles, 1);
            chef.transform.DOMove(chefToCokePos.position, 1).OnComplete(delegate ()
            {
                chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
                cokeInShelf.GetComponent<DOTweenAnimation>().DOPlay();
                cokeInShelf.tag = "Coke";
            });

            activeTouch = true;
        });


    }

    public void ChefPickCoke()
    {
        cokeInShelf.GetComponent<DOTweenAnimation>().DOPause();
        cokeInShelf.tag = "Untagged";
        cokeInHand.SetActive(true);

        Invoke("ChefServeToCutomer", 1);
    }


    /// <summary>
    /// The animator is set to 7 before the switch, so a cutomerNum other than 1 or 2 leaves that
    /// value set with no walk. After the 3 second walk, ChefDefaultPos runs 1 second later and the
    /// customer leaves 3 seconds later.
    /// </summary>
    public void ChefServeToCutomer()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        switch (cutomerNum)
        {
            case 1:
                chef.transform.DORotate(chefPosToCutomer_1.localEulerAngles, 0);
                chef.transform.DOMove(chefPosToCutomer_1.position, 3).OnComplete(delegate ()
                {

                    chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
                    // The plate in hand is hidden, but the IK weight stays at 1 until
                    // ChefDefaultPos runs.
                    burgerPlateInHand.SetActive(false);


                    switch (burgerType)
                    {
                        case 1:
                            //Simple Burger
                            simpleBurgerOnT1.SetActive(true);
                            // Animator integer 18 is set on the customer as the food appears on
                            // their table.
                            c1.GetComponent<Animator>().SetInteger("CitizenAnim",18);
                            break;

                        case 2:
                            //Cheese Burger
                            cheesBurgerOnT1.SetActive(true);
                            c1.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            break;

                        case 3:
                            //Burager with Fries
                            burger_FriesOnT1.SetActive(true);
                            c1.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            break;

                        case 4:
                            //Burger with Coke

                            c1.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            burger_CokeOnT1.SetActive(true);
                            break;
                    }

                    Invoke("ChefDefaultPos", 1);
                    Invoke("Cutomer1ToDefaultPos", 3);


                });
                break;

            case 2:
                // Mirror of the customer 1 branch using chefPosToCutomer_2 and the table 2
                // objects.
                chef.transform.DORotate(chefPosToCutomer_2.localEulerAngles, 0);
                chef.transform.DOMove(chefPosToCutomer_2.position, 3).OnComplete(delegate ()
                {
                    chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
                    burgerPlateInHand.SetActive(false);

                    switch (burgerType)
                    {
                        case 1:
                            //Simple Burger
                            c2.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            simpleBurgerOnT2.SetActive(true);
                            break;

                        case 2:
                            //Cheese Burger
                            c2.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            cheesBurgerOnT2.SetActive(true);
                            break;

                        case 3:
                            //Burager with Fries
                            c2.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            burger_FriesOnT2.SetActive(true);
                            break;

                        case 4:
                            //Burger with Coke
                            c2.GetComponent<Animator>().SetInteger("CitizenAnim", 18);
                            burger_CokeOnT2.SetActive(true);
                            break;
                    }

                    Invoke("ChefDefaultPos", 1);
                    Invoke("Cutomer2ToDefaultPos", 3);

                });
                break;
        }

    }


    /// <summary>
    /// Hides the customer 1 table item matching burgerType, then turns for 2 seconds while walking
    /// 3 seconds to ctBackPos; the completion callback does nothing.
    /// </summary>
    public void Cutomer1ToDefaultPos()
    {
        switch (burgerType)
        {
            case 1:
                simpleBurgerOnT1.SetActive(false);
                break;

            case 2:
                cheesBurgerOnT1.SetActive(false);
                break;

            case 3:
                burger_FriesOnT1.SetActive(false);
                break;

            case 4:
                burger_CokeOnT1.SetActive(false);
                break;
        }


        c1.transform.DORotate(ctBackPos.localEulerAngles, 2);
        c1.transform.DOMove(ctBackPos.position, 3).OnComplete(delegate ()
        {

        });
    }

    /// <summary>
    /// Same as Cutomer1ToDefaultPos for customer 2 and the table 2 objects.
    /// </summary>
    public void Cutomer2ToDefaultPos()
    {
        switch (burgerType)
        {
            case 1:
                simpleBurgerOnT2.SetActive(false);
                break;

            case 2:
                cheesBurgerOnT2.SetActive(false);
                break;

            case 3:
                burger_FriesOnT2.SetActive(false);
                break;

            case 4:
                burger_CokeOnT2.SetActive(false);
                break;
        }


        c2.transform.DORotate(ctBackPos.localEulerAngles, 2);
        c2.transform.DOMove(ctBackPos.position, 3).OnComplete(delegate ()
        {

        });
    }

    #region Touch Phase


    /// <summary>
    /// Acts only on the Began phase of the first touch. The Plate, BurgerBase, Pettis, Tomato,
    /// Fries and Coke branches clear activeTouch because the next arrival reopens it. The other
    /// branches leave it unchanged, so toppings can be tapped back to back.
    /// </summary>
    private void Update()
    {

        if (activeTouch)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    Ray mr = GenerateMouseRay();
                    // If the ray hits no collider, the tap is dropped.
                    if(Physics.Raycast(mr.origin, mr.direction, out RaycastHit hitinfo))
                    {
                        // PickMe records a drag offset: a camera-facing plane through the object
                        // is hit by the touch ray, and mO is the object position minus that hit
                        // point; object (0,1,5) and hit (0.2,1.1,5) give mO (-0.2,-0.1,0).
                        if (hitinfo.transform.gameObject.tag == "PickMe")
                        {
                            gObj = hitinfo.transform.gameObject;
                            objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);


                            Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                            float rayDistance;
                            // The bool result of the plane raycast is not checked; when it is
                            // false, rayDistance may be 0 or negative, so GetPoint returns the ray
                            // origin or a point behind it.
                            objPlane.Raycast(mRay, out rayDistance);
                            mO = gObj.transform.position - mRay.GetPoint(rayDistance);

                        }
                        else if (hitinfo.transform.gameObject.tag == "LoadMe")
                        {

                            gObj = hitinfo.transform.gameObject;

                            PettisFryProcess(gObj);


                        }
                        else if (hitinfo.transform.gameObject.tag == "Plate")
                        {
                            ChefPickPlate();
                            activeTouch = false;
                        }
                        else if (hitinfo.transform.gameObject.tag == "BurgerBase")
                        {
                            // Hides the hit object itself before the chef picks it up.
                            hitinfo.transform.gameObject.SetActive(false);
                            ChefPickBurgerBase();
                            activeTouch = false;

                        }
                        else if (hitinfo.transform.gameObject.tag == "Pettis")
                        {
                            gObj = hitinfo.transform.gameObject;
                            PettisFryProcess(gObj);
                            activeTouch = false;

                        }
                        else if (hitinfo.transform.gameObject.tag == "PettisFry")
                        {

                            ChefPickPettis();
                        }

                        else if (hitinfo.transform.gameObject.tag == "BunTop")
                        {
                            hitinfo.transform.gameObject.SetActive(false);
                            ChefPickBunTop();
                        }
                        else if (hitinfo.transform.gameObject.tag == "Cheese")
                        {

                            ChefPickCheese();
                        }
                        else if (hitinfo.transform.gameObject.tag == "Salad")
                        {

                            ChefPickSalad();
                        }
                        else if (hitinfo.transform.gameObject.tag == "Onion")
                        {

                            ChefPickOnion();
                        }
                        else if (hitinfo.transform.gameObject.tag == "Tomato")
                        {

                            ChefPickTomato();
                            activeTouch = false;
                        }
                        else if (hitinfo.transform.gameObject.tag == "Fries")
                        {
                            ChefPickFries();
                            activeTouch = false;
                        }
                        else if (hitinfo.transform.gameObject.tag == "Coke")
                        {
                            ChefPickCoke();
                            activeTouch = false;
                        }
                    }
                  

                }
            }
        }
    }


    #endregion
}
