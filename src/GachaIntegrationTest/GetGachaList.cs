/*
 * Wraps one gacha-list request so that a coroutine can poll it. Request sends a GameGachaRequest
 * through the given ConnectBase. On success, the callback stores the response and sets isDone. On
 * failure it throws, which skips the isDone assignment.
 */
using System;
using UnityEngine;

namespace GachaIntegrationTest
{
    // ガチャリスト取得.
    public class GetGachaList
    {
        public bool isDone { get; private set; }
        public bool isSuccess { get; private set; }
        public ServerWebResponse response { get; private set; }

        private ConnectBase m_Connector;

        public GetGachaList(ConnectBase connector)
        {
            m_Connector = connector;
            isDone = false;
            isSuccess = false;
        }
        public void Request()
        {
            m_Connector.Request(GameGachaRequest.Create(), OnGetGachaList, true, false, null, null);
        }

        void OnGetGachaList(bool success, ServerWebResponse response)
        {
            isSuccess = success;
            if (isSuccess)
                this.response = response;
            else
                throw new System.Exception("Gacha.do通信時にエラーが発生しました.");
            isDone = true;
        }
    }
}
