/*
 * Base class that runs a subclass's ElectedUpdate from exactly one of Update, FixedUpdate or
 * LateUpdate, chosen by the serialized updateMethod. A value that matches none of the three means
 * this class never calls ElectedUpdate.
 */
using UnityEngine;

namespace Zenrovan
{
	public abstract class UpdatingBehaviour : MonoBehaviour
	{
		[ Tooltip( "When to check and update the movement" ) ]
		[ Header( "Updating Behaviour" ) ]
		[ SerializeField ]
		private UpdateMethod updateMethod;
		
		public abstract void ElectedUpdate();

		private void Update()
		{
			if ( updateMethod == UpdateMethod.UPDATE )
			{
				ElectedUpdate();
			}
		}

		private void FixedUpdate()
		{
			if ( updateMethod == UpdateMethod.FIXED_UPDATE )
			{
				ElectedUpdate();
			}
		}
		
		private void LateUpdate()
		{
			if ( updateMethod == UpdateMethod.LATE_UPDATE )
			{
				ElectedUpdate();
			}
		}
	}
}
