/// <summary>
/// Mathf工具类
/// </summary>
namespace XFramework
{
    public class MathUtility
    {
        /// <summary>
        /// 覆盖角度，转成正值
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static float cover2Angle(float angle)
        {
            // Adds 360 once, so -90 becomes 270, but values below -360 stay negative.
            if (angle < 0)
            {
                return 360 + angle;
            }
            return angle;
        }

        /// <summary>
        /// 覆盖为小角度，真实角度为负值
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static float cover2SmallAngle(float angle)
        {
            // Angles above 300 turn into small negatives, so 350 becomes -10; 300 and below are
            // returned unchanged.
            if (angle > 300)
            {
                return angle - 360;
            }
            return angle;
        }


        /// <summary>
        /// Counts the integer digits by dividing by ten. For 345 the steps are 34.5, 3.45 and
        /// 0.345, which gives 3. Any value below 10, including 0 and negatives, gives 1.
        /// </summary>
        public static int GetCountOfNumber(float num)
        {
            int result = 1;
            float _temp = 10;
            num = num / _temp;
            while (num >= 1)
            {
                result++;
                num = num / _temp;
            }
            return result;
        }



    }
}
