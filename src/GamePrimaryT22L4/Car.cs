/*
 * Moves the car along a list of RoadCard waypoints. DriveCar places it 1.5 units left of the first
 * card and starts the run. Update then moves it at 2 units per second to each card in turn and
 * changes the Spine animation by the card's road type on arrival. Finally it drives 1.5 units past
 * the last card and calls moveOver once. A static Instance is set in Awake and cleared in
 * OnDestroy.
 */
using Spine.Unity;
using UnityEngine;
namespace GamePrimaryT22L4
{
    public class Car : ObteNor.MonoBehaviourEx
    {
        public static Car Instance;
        public enum SpineName
        {
            tuiche_chemian,
            tuiche_zhengmain,
        }
        SkeletonGraphic spine;
        bool startDriveCar = false;
        int currentWayIndex = 0;
        float speed;

        System.Collections.Generic.List<RoadCard> roads;
        System.Action moveOver;

        void Awake()
        {
            Instance = this;
            spine = GetComponent<SkeletonGraphic>();

        }

        void OnDestroy()
        {
            Instance = null;
        }

        public void CreatePath(System.Collections.Generic.List<RoadCard> roadCards)
        {

        }
        public void PlaySpine(SpineName name)
        {
            spine.AnimationState.SetAnimation(0, name.ToString(), true);
        }

        public void DriveCar(System.Collections.Generic.List<RoadCard> roadPath, System.Action moveOver)
        {
      
            // roadPath needs at least one card; the car starts 1.5 units to the left of it.
            transform.position = roadPath[0].transform.position - new Vector3(1.5f, 0, 0);
            startDriveCar = true;
            currentWayIndex = 0;
            speed = 2;
            roads = roadPath;

            this.moveOver = moveOver;
        }



        // Update is called once per frame
        void Update()
        {
            if (!startDriveCar) return;


            if (currentWayIndex < roads.Count)
            {
                // Distance is measured before this frame's move, so arrival is noticed on the
                // frame after the car reaches the card.
                var dis = Vector3.Distance(roads[currentWayIndex].transform.position, transform.position);
                // MoveTowards never overshoots: at speed 2 and 60 fps each step is about 0.033
                // units, and the car lands exactly on the card.
                transform.position = Vector3.MoveTowards(transform.position, roads[currentWayIndex].transform.position, Time.deltaTime * speed);

                if (dis <= 0.01f)
                {
                    // Road types not listed here keep the current animation.
                    switch (roads[currentWayIndex].roadType)
                    {
                        case RoadCard.RoadType.UpRight:
                        case RoadCard.RoadType.Enter:
                        case RoadCard.RoadType.Exit:
                            spine.AnimationState.SetAnimation(0, "tuiche_chemian", true);
                            break;
                        case RoadCard.RoadType.UpLeft:
                            spine.AnimationState.SetAnimation(0, "tuiche_chemian2", true);
                            break;
                        case RoadCard.RoadType.LeftDown:
                        case RoadCard.RoadType.RightDown:
                            spine.AnimationState.SetAnimation(0, "tuiche_zhengmian", true);
                            break;
                    }


                    currentWayIndex++;
                }
            }
            else
            {
                // currentWayIndex equals roads.Count here, so the last card is at index
                // currentWayIndex - 1.
                transform.position = Vector3.MoveTowards(transform.position, roads[currentWayIndex - 1].transform.position + new Vector3(1.5f, 0, 0), Time.deltaTime * speed);
                var dis = Vector3.Distance(roads[currentWayIndex - 1].transform.position + new Vector3(1.5f, 0, 0), transform.position);
                if (dis <= 0.1f)
                {
                    // Clearing the flag first stops Update from moving the car again or calling
                    // moveOver twice.
                    startDriveCar = false;
                    moveOver();
                }

            }
        }
    }
}
