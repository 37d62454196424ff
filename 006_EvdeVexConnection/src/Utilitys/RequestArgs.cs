using System;

namespace EvdeVex.Connection.Utilitys
{
    public class RequestArgs : EventArgs
    {
        /// <summary>
        /// Only the given kind of cache type is set; the other keeps its default value.
        /// </summary>
        public RequestArgs(BIT b, object args = null)
        {
            this.bit = b;
            this.arg = args;
        }
        public RequestArgs(CardBIT b, object args)
        {
            this.cardbit = b;
            this.arg = args;
        }

        /// <summary>
        /// 缓存类型
        /// </summary>
        public BIT bit { get; set; }
        /// <summary>
        /// 缓存类型
        /// </summary>
        public CardBIT cardbit { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public object arg { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public DateTime timeStamp { get; set; }
        /// <summary>
        /// 请求的状态
        /// 增加，删除，修改，还是其他
        /// </summary>
        public uint requestState { get; set; }
        /// <summary>
        /// 出错标志，并保存具体出错信息
        /// </summary>
        public Exception Exception { get; set; }
    }
}
