/*
 * Base for clients that send JSON requests and receive replies over the network. SendResquest
 * stamps each request with a new reqId, serializes it under operation parameter 1 and sends it
 * with the subclass's message tag. GotResponse deserializes parameter 1 of a reply and passes the
 * result to OnGotResponse when a handler is attached.
 */
using System;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.Games;
using SimpleJSON;
 

namespace Assets.Kp.Base
{
    public abstract class JsonServiceClient 
    {
        /// <summary>
        /// Static, so ids count up across all client instances rather than per client, starting at
        /// 1.
        /// </summary>
        private static int nextReqId = 1;
        public System.Action<ResponseBase> OnGotResponse;
        public const bool DEBUG = false;

        public virtual void GotResponse(ExitGames.Client.Photon.OperationResponse opResponse)
        {
            ResponseBase res = this.GetResponse(opResponse);
            if (OnGotResponse != null)
                OnGotResponse(res);
        }

        protected abstract int getMessageTag();
        protected void SendResquest(RequestBase request){

            request.Data["reqId"] = new JSONData(nextReqId++);
            Dictionary<byte, object> op = new Dictionary<byte, object>();
            op[(byte)1] = RequestBase.DoSeriallize(request);
            NetworkController.sendMessage(this.getMessageTag(), op);
        }
        protected ResponseBase GetResponse(ExitGames.Client.Photon.OperationResponse operation_response){
            byte[] dataBytes = (byte[])operation_response[(byte)1];
	
            return ResponseBase.DoDeseriallize(dataBytes);
        }

    }
}
