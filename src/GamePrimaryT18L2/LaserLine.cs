/*
 * Draws a laser from one card to another and reports how long it takes. Play stretches and rotates
 * the line from the source toward the target and fills it in over moveTime. It then shows an
 * effect at each end for 0.7 s and returns moveTime, which the caller uses as a delay.
 */
using DG.Tweening;
using ObteNor;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT18L2
{
	public class LaserLine:SingletonMono<LaserLine>
	{
		/// <summary>
		/// Height scale of the line per world unit of distance.
		/// </summary>
		private float normalDis = 0.25f;

		private float moveTime;

		private float moveSpeed = 2;
		
		private bool isMove;

		private Image laser;

		public GameObject effect1;
		public GameObject effect2;
		protected override void Awake()
		{
			base.Awake();
			laser = transform.Find("xian1").GetComponent<Image>();
			effect1.gameObject.SetActive(false);
			effect2.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		public float Play(GameObject org,GameObject tar)
		{
			gameObject.SetActive(true);
			laser.fillAmount = 0;
			var v = (tar.transform.position - org.transform.position).normalized;
			float dis = Vector3.Distance(tar.transform.position, org.transform.position);
			// Longer lines take longer but stay under 0.5 s: a distance of 1 gives 1/(2+2)=0.25 s,
			// and a distance of 3 gives 3/8=0.375 s.
			moveTime = dis / (moveSpeed + dis*2);
            transform.position= org.transform.position;
			// Turns the line so its local down axis points at the target.
			transform.transform.rotation=
				Quaternion.FromToRotation(Vector3.down, v);
			// Height grows with distance, so 4 units gives a y scale of 1.
			transform.localScale = new Vector3(1, dis*normalDis, 1);
			isMove = true;
			laser.DOFillAmount(1,moveTime).SetEase(Ease.Linear).OnComplete((() =>
			{
				ShowEffect(org, tar);
				// The fill is reset once the effects show, which hides the line again.
				laser.fillAmount = 0;
			}));
			return moveTime;
		}

		private void ShowEffect(GameObject org, GameObject tar)
		{
			effect1.transform.position =new Vector3(org.transform.position.x, org.transform.position.y, effect1.transform.position.z);
			effect1.gameObject.SetActive(true);
			effect2.transform.position = new Vector3(tar.transform.position.x, tar.transform.position.y, effect2.transform.position.z);
			effect2.gameObject.SetActive(true);
			// The effects are hidden 0.7 s later through Invoke by method name, so HideEffect must
			// keep that name.
			Invoke("HideEffect",0.7f);
		}

		private void HideEffect()
		{
			effect1.gameObject.SetActive(false);
			effect2.gameObject.SetActive(false);
		}
	}
}
