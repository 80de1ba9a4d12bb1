using System;

public class Enums
{
    public enum FACTORY_TYPE { NONE, MAKE, PACK }

    // TRUCK와 TYPE_1은 같은 첫번째 운송수단
    public enum TRANSPORT_TYPE { NONE, WALK, TRUCK, TYPE_1 = TRUCK, DRONE, AIRPLANE, ROCKET }

    public enum COUNTRY_TYPE
    {
        USA, CANADA, MEXICO, BRAZIL, ARGENTINA, UK, FRANCE, GERMANY, RUSSIA, KOREA,
        CHINA, JAPAN, INDIA, VIETNAM, AUSTRALIA, EGYPT, SOUTH_AFRICA, SAUDI_ARABIA, TURKEY, ITALY
    }

    public enum NOTICE_TYPE { SYSTEM, RESEARCH, NEWSPAPER, CONTRACT_DONE }
}

public enum NoticeType { SYSTEM, RESEARCH, NEWSPAPER }

public enum NoticeCategory { ALL, FACTORY, TRANSPORT }

public enum ContractState { NONE = 0, CONTRACTING = 1, CONTRACTED = 2 }

[Flags]
public enum SwipeDirection { None = 0, Left = 1, Right = 2 }
