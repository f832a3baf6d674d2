/*
 * Wraps one EventHook delegate in the VistaDB IVistaDBHandler interface, always reporting the
 * CreateBasicEvent type and null user data.
 */
using System;
using VistaDB.DDA;

namespace DataBuilder
{
	public class VistaDBEventHandler : VistaDB.DDA.IVistaDBHandler
	{
		private readonly VistaDB.DDA.EventHook eventHook;	

		public VistaDBEventHandler(VistaDB.DDA.EventHook method) 
		{
			eventHook += method;
		}
			
		public VistaDB.DDA.EventHook Handler 
		{
			get 
			{
				return eventHook;
			}
		}
			
		public VistaDB.DDA.EventType Type 
		{
			get 
			{
				return VistaDB.DDA.EventType.CreateBasicEvent;
			}
		}
			
		public object UsersData 
		{
			get 
			{
				return null;
			}
		}
	}
}
