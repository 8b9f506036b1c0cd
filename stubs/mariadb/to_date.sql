-- Stand-in SQL: TO_DATE(text, format), which the Oracle server has and MariaDB lacks, for the
-- formats the program writes (YYYY, MM, DD, HH24, MI, SS). As in Oracle, '/' and '-' separate
-- the date's parts alike.
DELIMITER //
create or replace function TO_DATE(texto varchar2, formato varchar2) return date as
begin
    return str_to_date(replace(texto, '/', '-'), replace(replace(replace(replace(replace(replace(
        replace(upper(formato), '/', '-'), 'YYYY', '%Y'), 'MM', '%m'), 'DD', '%d'), 'HH24', '%H'), 'MI', '%i'), 'SS', '%s'));
end;
//
DELIMITER ;
